/*
 * Holds level-wide state and routes UI actions to the player: kill count, cash, lock picks, health
 * items and the end-of-level flow. EnemyAI reports each death through EnemyKilled, which calls
 * CheckObjectives, as AddCash also does. When all enemies are down and allKilledComplete is set,
 * LevelComplete freezes time and shows the result UI. Cash is saved to PlayerPrefs and copied to
 * the UI text after each change. Slow motion switches cameras and lowers the player controller's
 * time scale until SlowwMoDis restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public GameObject minimapCam, player,player_Cam,car_Cam;
    [HeaderAttribute("==================== Inventory / Level Data ====================")]
	[Tooltip("Current Interactable Item in your Range")]
	public vHealthItem currentItem;
	public GameObject currentCar,slowmoCamera;
	public GameObject[] carControllers;
	public UIController uicontroller;

    /// <summary>
    /// Compared with levelEnemies by equality in CheckObjectives and in EnemyAI's spawn, enable and
    /// disable lists.
    /// </summary>
    public int enemiesDefeated;
	public int levelEnemies;
	public float cashRequired, cashEarned;
	public int healthRequired,HealthConsumed;
	public int lockpickCount,lockPickRequired;
	[Tooltip("If allow then level will not failed if gun is fired on streets")]
	public bool allowPublic_Firing=true;
    [Tooltip("Level will complete if all enemies are killed")]
    public bool allKilledComplete;
	public GameObject directional_Light;
	int graphicsQuality;
	public bool  rain;
    void Start()
    {
        // Forces 1024x576 fullscreen, frees unused assets and runs a garbage collection before
        // reading saved settings. Cash defaults to 100 on a fresh save.
        Screen.SetResolution(1024, 576, true);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);
        cashEarned = PlayerPrefs.GetFloat("CashEarned", 100);
		uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";
		if(rain){
		StartCoroutine("Thunder");
		}
	}
	IEnumerator Thunder(){
		// Waits 5 to 9 whole seconds, since the int Random.Range excludes 10. It then flashes the
		// ambient light white and grey twice in 0.1 s steps and restarts itself. Realtime waits
		// keep it running while Time.timeScale is 0.
		yield return new WaitForSecondsRealtime(Random.Range(5,10));
		RenderSettings.ambientLight=Color.white;
		yield return new WaitForSecondsRealtime(0.1f);
		RenderSettings.ambientLight=Color.grey;
		yield return new WaitForSecondsRealtime(0.1f);
		RenderSettings.ambientLight=Color.white;
		yield return new WaitForSecondsRealtime(0.1f);
		RenderSettings.ambientLight=Color.grey;
		StartCoroutine("Thunder");
	}
	// Slow Motion On killing last Enemy
	public void SlowMoActive()
	{
		// Slows only the player controller, to 0.3, and leaves Time.timeScale alone; SlowwMoDis
		// sets it back to 1.
		slowmoCamera.gameObject.GetComponentInChildren<Camera>().enabled = true;
		player_Cam.SetActive(false);
		uicontroller.InGameUI.SetActive(false);
		player.GetComponent<Invector.CharacterController.vTopDownController>().timeScale=0.3f;
	}



    #region Characters Controls
    public void WalkRun()
    {
		player.GetComponent<Invector.CharacterController.vTopDownController>().WalkRun();
	}
    public void StartFiring()
    {
        player.GetComponent<PlayerScript>().Firing();
    }
    public void Stopfiring()
    {
        player.GetComponent<PlayerScript>().StopFiring();
    }
    public void DanceStart()
    {
        player.GetComponent<PlayerScript>().Dancestart();
    }
    public void BladeStart()
    {
        player.GetComponent<PlayerScript>().ThrowBladesStart();
    }
    public void equipunequip() {
        player.GetComponent<PlayerScript>().Equip_Unequip_Gun();
    }
    public void SpecialAttack()
    {
        player.GetComponent<PlayerScript>().SpecialAttack();
    }
    public void MelleEquipSword()
    {
        player.GetComponent<PlayerScript>().Melee1Start();
    }
    #endregion


    public IEnumerator Slowmofalse(int seconds)
	{
		// A realtime wait, so the delay is counted in real seconds.
		yield return new WaitForSecondsRealtime(seconds);

		SlowwMoDis();
	}

	public void PauseGame(int timeScale)
	{
		player.GetComponent<Invector.CharacterController.vTopDownController>().PauseGame(timeScale);
	}
	public void PauseGameForCar(int timeScale)
	{
		// Sets global time directly; the int parameter allows only whole values such as 0 or 1.
		Time.timeScale=timeScale;
	}
	public void lockmovment(bool lockMovement)
	{
		player.GetComponent<Invector.CharacterController.vTopDownController>().lockMovement=lockMovement;
	}
	//End Slow Motion
	public void SlowwMoDis()
	{
		slowmoCamera.gameObject.GetComponentInChildren<Camera>().enabled = false;
		player_Cam.SetActive(true);
		// After the level completes, the in-game UI stays hidden.
		if (!levelcomplete)
			uicontroller.InGameUI.SetActive(true);
		player.GetComponent<Invector.CharacterController.vTopDownController>().timeScale=1;
	}
	/// <summary>
	/// Functions calls for Level Completion 
	/// </summary>
	public void AddCash(float amount)
	{
		// The cap is checked before adding, so the total can pass 999. For example, 990 plus 50
		// gives 1040, and any further adds are then ignored.
		if (cashEarned <= 999)
		{
			cashEarned += amount;
			uicontroller.cash_text_UI.GetComponent<Text>().text		 = cashEarned+"$";
			PlayerPrefs.SetFloat("CashEarned", cashEarned);
			CheckObjectives();
		}
	}

	public void RemoveCash(float amount)
	{
		// Only a positive balance is checked, so a larger amount goes below zero: 20 minus 50
		// leaves -30.
		if (cashEarned > 0)
		{
			cashEarned -= amount;
						uicontroller.cash_text_UI.GetComponent<Text>().text		 = cashEarned+"$";
					
			PlayerPrefs.SetFloat("CashEarned", cashEarned);
		}
	}

	public void AddLockPick(int amount)
	{
		// Same pattern as cash: the limit of 100 is checked before adding.
		if (lockpickCount < 100)
		{
			lockpickCount += amount;
			uicontroller.lockPick_Count_UI.GetComponent<Text>().text = lockpickCount.ToString();
		}
	}

	public void RemoveLockPick(int amount)
	{
		if (lockpickCount > 0)
		{
			lockpickCount -= amount;
					uicontroller.lockPick_Count_UI.GetComponent<Text>().text = lockpickCount.ToString();
		}
	}

	public void EnemyKilled()
	{
		// CheckObjectives runs after the increment, so the last kill is the one that matches
		// levelEnemies.
		enemiesDefeated++;
uicontroller.people_text_UI.GetComponent<Text>().text		 = enemiesDefeated+" / "+ levelEnemies;
		CheckObjectives();
	}

	public void CheckObjectives()
	{
		if(allKilledComplete){
			// On equality, completion starts after a one-second realtime delay. levelcomplete then
			// keeps SlowwMoDis from showing the in-game UI again.
			if (enemiesDefeated == levelEnemies)
			{
				StartCoroutine("LevelComplete", 1);
				levelcomplete = true;
			}
		}
	}

	public void UseItem()
	{
		// Acts on the item currently in range. A drink is used only while health is below max; a
		// lock pick is bought every time.
		if (currentItem)
		{
			#region DrinkItem
			if (currentItem.Item_Type == vHealthItem.ItemType.Drink_Item)
			{
				Invector.vCharacter vController = player.GetComponent <Invector.vCharacter>();
				if (vController.currentHealth < vController.maxHealth)
				{
					// HealthConsumed counts every drink used. The NoOfBought event fires when that
					// count equals this item's noOfBought, and ThisBought fires on each drink.
					HealthConsumed++;
					vController.currentHealth += currentItem.value;
					currentItem.hud.GetComponent<vHUDController>().GetHealth(vController.currentHealth);

					RemoveCash(currentItem.item_cost);

					currentItem.GetComponent<AudioSource>().Play();
					// The item's collider and buy button are turned off, and ActivateItemUse is
					// invoked on the item one second later.
					currentItem.GetComponent<Collider>().enabled = false;
					currentItem.buyButton.SetActive(false);
					currentItem.buyText.text = string.Empty;
					currentItem.Invoke("ActivateItemUse", 1);
					if(HealthConsumed == currentItem.noOfBought){
						currentItem.NoOfBought.Invoke();
					}
					currentItem.ThisBought.Invoke();
				}
			}
			#endregion

			#region LockPick
			if (currentItem.Item_Type == vHealthItem.ItemType.LockPick)
			{
				// The item's value is cut to an int for the lock pick count.
				AddLockPick((int)currentItem.value);
				RemoveCash(currentItem.item_cost);

				currentItem.GetComponent<AudioSource>().Play();
				currentItem.GetComponent<Collider>().enabled = false;
				currentItem.buyButton.SetActive(false);
				currentItem.buyText.text = string.Empty;
				currentItem.Invoke("ActivateItemUse", 1);
			}			
			#endregion
		}
	}
	/// <summary>
	/// Set by CheckObjectives and read by SlowwMoDis.
	/// </summary>
	private bool levelcomplete;
	public IEnumerator LevelComplete(int delay)
	{
		// A realtime wait, so completion still arrives while time is scaled down.
		yield return new WaitForSecondsRealtime(delay);
	player.GetComponent<Invector.vThirdPersonMotor>().timeScale=0;
		Time.timeScale = 0;
		uicontroller.LevelComplete();
	}

	public IEnumerator LevelFailed(int delay)
	{
		// Unlike LevelComplete, this uses a scaled wait, so it does not finish while
		// Time.timeScale is 0.
		yield return new WaitForSeconds(delay);
		player.GetComponent<Invector.vThirdPersonMotor>().timeScale=0;
		Time.timeScale = 0;
		uicontroller.LevelFailed();
	}

	public void LevelComplete_Direct(int delay)
	{
		// Started by name, with the int delay passed as the single argument.
		StartCoroutine("LevelComplete", delay);
	}

	public void LevelFailed_Direct(int delay)
	{	
		StartCoroutine("LevelFailed", delay);
	}
}
