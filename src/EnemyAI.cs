/*
 * Drives one enemy character. Once it knows about the player it chases and fights, it takes
 * damage, and on death it updates the shared kill count and switches level objects. Start caches
 * the agent, animator and health components and can lock onto the player at once. FixedUpdate then
 * chooses melee or gunfire by whether a WeaponManagerScript is attached. GetHit is the one damage
 * path, used by outside callers, the player-car collision and the animator hook; it alerts
 * partners, lowers HealthManager health and runs the death sequence at zero. GameManager is shared
 * state: its player is the target, and its enemiesDefeated count gates the spawn, enable and
 * disable lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour {

    /// <summary>
    /// Chooses which events make this enemy rouse the characters in partners. GetHit reacts to
    /// Killed and Both, and AlertPartners reacts to PlayerDetected and Both.
    /// </summary>
    public enum AlertPartnersAfter { Killed, PlayerDetected,Both,None};
    /// <summary>
    /// Conditions for the spawn and enable lists. AllEnemiesKilled fires when enemiesDefeated
    /// equals levelEnemies, NumberOfEnemies fires when it equals the matching numberOfEnemies
    /// entry, and ThisEnemyKilled fires on this enemy's death alone.
    /// </summary>
    public enum EnableAfter  {AllEnemiesKilled=-1,ThisEnemyKilled,NumberOfEnemies};
    /// <summary>
    /// Counterpart of EnableAfter for disableobject, checked by the same rules.
    /// </summary>
    public enum DisableAfter {
        AllEnemiesKilledDisableAfter = -1, ThisEnemyKilledDisableAfter, NumberOfEnemiesDisableAfter
    };

    public AlertPartnersAfter alertPartnersAfter= AlertPartnersAfter.None;//None Killed OR DETECTED
    /// <summary>
    /// When false, this death is not passed to GameManager.EnemyKilled, so it adds nothing to
    /// enemiesDefeated or to the level-complete check.
    /// </summary>
    public bool incrementEnemiesKilled=true;
    public GameManager gameManager;
	public bool playerDetected;
	public bool autoTargetPlayer;
	public bool detectedByPublic;
	public bool hitting;
	public float reHitTime=3f;
	public bool canBeHit=true;
	public GameObject bloodParticle;
	public GameObject forearm;
	public bool isDead;

	/// <summary>
	/// Prefabs cloned at this enemy's position on death. instantiateAfter and numberOfEnemies1 are
	/// read at the same index, so they need at least as many entries.
	/// </summary>
	public GameObject[] instantiateObject;
    public EnableAfter[] instantiateAfter;
	public int[] numberOfEnemies1;


	/// <summary>
	/// Scene objects activated on death, paired by index with enableAfter and numberOfEnemies2.
	/// </summary>
	public GameObject[] enableObject;
    public EnableAfter[] enableAfter;
    public int[] numberOfEnemies2;
    public bool updateArrow;
    public EnableAfter updateAfter;
	public int numberOfEnemies3;


	/// <summary>
	/// Scene objects deactivated once health reaches zero, paired by index with disableAfter and
	/// numberOfEnemies4.
	/// </summary>
	public GameObject[] disableobject;
	public DisableAfter[] disableAfter;
	public int[] numberOfEnemies4;


	NavMeshAgent nma;
	Animator animator;
	HealthManager hm;
    WeaponManagerScript wms;
	/// <summary>
	/// Set when the punching coroutine starts, so FixedUpdate launches it once per approach instead
	/// of every physics step.
	/// </summary>
	bool inFightingStance;
	public AudioClip[] getHitAudio;
	/// <summary>
	/// Shots left in the current burst. FixedUpdate spends one per step and ResetBurstLimit refills
	/// it to three.
	/// </summary>
	private int bulletsPerBurst=3;
	/// <summary>
	/// Animator state played on spawn; an empty value skips the StartAnim setup.
	/// </summary>
	public string startAnim=string.Empty;
	public GameObject[] partners;
	/// <summary>
	/// Set by GetHit after its first alert, so the partner loop there runs only once.
	/// </summary>
	public bool partnersAlerted;
	void Start()
	{
		// NavMeshAgent, Animator and HealthManager are expected on this same object. The weapon
		// manager is optional, and when it is absent FixedUpdate uses melee.
		nma = GetComponent<NavMeshAgent>();
		animator = GetComponent<Animator>();
		hm = GetComponent<HealthManager>();
        if (GetComponent<WeaponManagerScript>())
        {
            wms = GetComponent<WeaponManagerScript>();
        }
        // Auto-targeting needs an AICharacterControl on this object and an assigned gameManager.
        if (autoTargetPlayer)
        {
            playerDetected = true;
        GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().target =gameManager.player.transform;
            }
        if (startAnim!=string.Empty)
        {
            // StartAnim stays true until GetHit or a partner alert clears it.
            animator.SetBool("StartAnim", true);
            animator.Play(startAnim);
        }

    }
    /// <summary>
    /// Refills the burst five seconds after the last shot of a burst is taken, which spaces bursts
    /// apart.
    /// </summary>
    IEnumerator ResetBurstLimit()
    {
        yield return new WaitForSeconds(5);
        bulletsPerBurst = 3;
    }
    private void FixedUpdate()
    {
        //Melle Combat
        if (nma.remainingDistance <= nma.stoppingDistance && playerDetected)
        {
            if (!wms)
            {
                animator.SetBool("FightStance", true);
                if (!inFightingStance)
                {
                    // Started by name so the StopCoroutine("StartPunching") calls can stop it;
                    // Unity stops coroutines by string only if they were started by string.
                    StartCoroutine("StartPunching");
                    inFightingStance = true;
                }
            }
            else
            {
                animator.SetBool("Aim", true);
                // Turns about the vertical axis only, using the player's x and z with this enemy's
                // own height, so the body does not tilt.
                transform.LookAt(new Vector3(gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));
                if (wms.lookingAtEnemy)
                {
                    // Example: with 3 shots left, three consecutive physics steps fire. The third
                    // sees 1, starts the five-second refill and then drops to 0, so firing pauses
                    // until the refill.
                    if (bulletsPerBurst > 0)
                    {
                        if (bulletsPerBurst == 1)
                            StartCoroutine(ResetBurstLimit());
                        bulletsPerBurst--;
                        wms.FireButton();
                    }
                }
            }
        }
        else if(nma.remainingDistance > nma.stoppingDistance && playerDetected)
        {
            if (!wms)
            {
                animator.SetBool("FightStance", false);
                StopCoroutine("StartPunching");
                inFightingStance = false;
            }
            else
            {
                animator.SetBool("Aim", false);
            }
        }
    }

	public void SetCanBeHit()
	{
		// Blocks further hits for 0.4 seconds; callers read canBeHit.
		canBeHit = false;
		StartCoroutine("CanBeHit");
	}
	IEnumerator CanBeHit()
	{
		yield return new WaitForSeconds(0.4f);
		canBeHit = true;
	}

	/// <summary>
	/// Loops by restarting itself by name: wait reHitTime, trigger Punch, wait reHitTime, trigger
	/// HitStick. With reHitTime 3, a punch comes at 3 s, a stick hit at 6 s, then again at 9 s and
	/// 12 s. isDead is checked only at the start of each cycle.
	/// </summary>
	IEnumerator StartPunching()
	{
		if (!isDead)
		{
			yield return new WaitForSeconds(reHitTime);
			animator.SetTrigger("Punch");
			yield return new WaitForSeconds(reHitTime);
			animator.SetTrigger("HitStick");
			StartCoroutine("StartPunching");
		}
	}

	 /// <summary>
	 /// Every four seconds, plays the hit animation and takes 50 health while health is positive,
	 /// then sets Dead once health is at or below zero. It restarts itself with no end condition.
	 /// </summary>
	 IEnumerator StartGettingHit()
	{
		yield return new WaitForSeconds(4f);
		animator.SetTrigger("GetHit");
		if (GetComponent<HealthManager>().health > 0)
		{
			GetComponent<HealthManager>().health -= 50;
		}
		if (GetComponent<HealthManager>().health <= 0)
		{
			animator.SetBool("Dead", true);
		}
		StartCoroutine(StartGettingHit());
	}

	public void SetHittingTrue()
	{
		// Marks the enemy as hitting for 1.5 seconds; GetHit clears it early.
		hitting = true;
		StartCoroutine(SetHittingFalse());
	}

	IEnumerator SetHittingFalse()
	{
		yield return new WaitForSeconds(1.5f);
		hitting = false;
	}
    /// <summary>
    /// Retargets living EnemyAI partners to the object tagged Player and marks them detected. NPC
    /// partners only have their StartAnim and PanicStand flags cleared. Unlike GetHit, it does not
    /// set partnersAlerted, so it acts on every call. Each partners entry must be non-null.
    /// </summary>
    public void AlertPartners()
    {
        if(alertPartnersAfter == AlertPartnersAfter.Both || alertPartnersAfter == AlertPartnersAfter.PlayerDetected)
        {
            for (int i = 0; i < partners.Length; i++)
            {
                if (partners[i].GetComponent<NPCScript>() != null)
                {
                    if (!partners[i].GetComponent<NPCScript>().isDead)
                    {
                        partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
                        partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", false);
                    }
                }
                else if (partners[i].GetComponent<EnemyAI>() != null)
                {
                    if (!partners[i].GetComponent<EnemyAI>().isDead)
                    {
                        if (partners[i].GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>())
                        {
                            partners[i].GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().target = GameObject.FindGameObjectWithTag("Player").transform;
                        }
                        partners[i].GetComponent<EnemyAI>().playerDetected = true;
                        partners[i].GetComponent<EnemyAI>().animator.SetBool("StartAnim", false);
                    }
                }
            }
        }
    }
	public void GetHit(int damage, bool showBlood = true)
	{
		// Runs on every hit, not just the fatal one, so the Killed and Both alert fires on the
		// first hit.
		animator.SetBool("StartAnim", false);
        if (alertPartnersAfter == AlertPartnersAfter.Killed || alertPartnersAfter == AlertPartnersAfter.Both)
        {
            if (!partnersAlerted)
            {
                for (int i = 0; i < partners.Length; i++)
                {
                    if (partners[i].GetComponent<NPCScript>() != null)
                    {
                        if (!partners[i].GetComponent<NPCScript>().isDead)
                        {
                            partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
                            partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", false);
                        }
                    }
                    else if (partners[i].GetComponent<EnemyAI>() != null)
                    {
                        if (!partners[i].GetComponent<EnemyAI>().isDead)
                        {
                            if (partners[i].GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>())
                            {
                                partners[i].GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().target = gameManager.player.transform;
                            }
                            partners[i].GetComponent<EnemyAI>().playerDetected = true;
                            partners[i].GetComponent<EnemyAI>().animator.SetBool("StartAnim", false);
                        }
                    }
                }
                partnersAlerted = true;
            }
        }

            // Being hit clears the enemy's own attack flag and, as autoTargetPlayer does, makes it
            // chase the player.
            hitting = false;
		animator.SetTrigger("GetHit");
		if (GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>())
		{
			GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().target =gameManager.player.gameObject.transform;
		}
		playerDetected = true;

		// Damage applies only while health is positive. Example: 120 health and a 1000 hit leave
		// -880, which the block below clamps to 0.
		if (hm.health > 0)
		{
			if (showBlood)
			{
                Instantiate(bloodParticle, new Vector3(transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion.identity);
			}
			hm.health = hm.health - damage;
			// The int form of Random.Range excludes the upper bound, so the index stays inside
			// getHitAudio.
			GetComponent<AudioSource>().PlayOneShot(getHitAudio[Random.Range(0, getHitAudio.Length)]);
		}

		if (hm.health <= 0)
		{
			StopCoroutine("StartPunching");
			hitting = false;
			hm.health = 0;
			// isDead makes the kill count and the spawn and enable lists run once, even if more
			// hits arrive.
			if (!isDead)
			{
				isDead = true;
				gameObject.tag = "Untagged";

                #region Status of Current Enemy
                // EnemyKilled increments enemiesDefeated before the checks below, so they see the
                // count with this death included. Example: numberOfEnemies2[i] = 3 fires only on
                // the kill that brings the count to exactly 3.
                if (incrementEnemiesKilled) {
                    gameManager.EnemyKilled();
                }
                #endregion
                #region Disable
                for (int i=0;i< instantiateObject.Length; i++)
					{
					if (instantiateAfter[i] == EnableAfter.AllEnemiesKilled)
						{
							if (gameManager.enemiesDefeated == gameManager.levelEnemies)
							{
								// The clone is placed 0.1 units above this enemy and then
								// activated, so inactive prefabs can be listed.
								GameObject go = Instantiate(instantiateObject[i].gameObject);
								go.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
								go.SetActive(true);
							}
						}
						else if (instantiateAfter[i] == EnableAfter.NumberOfEnemies)
						{
							if (gameManager.enemiesDefeated == numberOfEnemies1[i])
							{
								GameObject go = Instantiate(instantiateObject[i].gameObject);
								go.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
								go.SetActive(true);
							}
						}
						else if(instantiateAfter[i] == EnableAfter.ThisEnemyKilled)
						{
							GameObject go = Instantiate(instantiateObject[i].gameObject);
							go.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
							go.SetActive(true);
						}
					}
				for (int i=0;i< enableObject.Length; i++)
					{
					if (enableAfter[i] == EnableAfter.AllEnemiesKilled)
						{
							if (gameManager.enemiesDefeated == gameManager.levelEnemies)
							{
								enableObject[i].SetActive(true);
							}
						 }
						else if (enableAfter[i] == EnableAfter.NumberOfEnemies)
						{
							 if (gameManager.enemiesDefeated == numberOfEnemies2[i])
								{
									enableObject[i].SetActive(true);
								}
						}
						else if(enableAfter[i] == EnableAfter.ThisEnemyKilled)
						{
							enableObject[i].SetActive(true);
						}
					}
			}
				// This loop and the shutdown steps below sit outside the isDead guard, so they run
				// again on any later hit that finds health at zero.
				for (int i=0;i< disableobject.Length; i++)
						{
					if (disableAfter[i] == DisableAfter.AllEnemiesKilledDisableAfter)
						{
							if (gameManager.enemiesDefeated == gameManager.levelEnemies)
							{
								disableobject[i].SetActive(false);
							}
						}
						else if (disableAfter[i]== DisableAfter.NumberOfEnemiesDisableAfter)
						{
							if (gameManager.enemiesDefeated == numberOfEnemies4[i])
							{
								disableobject[i].SetActive(false);
							}
						}
						else if(disableAfter[i]== DisableAfter.ThisEnemyKilledDisableAfter)
						{
							disableobject[i].SetActive(false);
						}
					}
                #endregion
                #region Misc
                // Turns off the forearm's collider and HitCheck so the body can no longer strike,
                // then stops movement, physics collisions and this script.
                forearm.GetComponent<BoxCollider>().enabled=false;
				forearm.GetComponent<HitCheck>().enabled=false;
				animator.SetBool("Dead", true);
				if (GetComponent<RunCirclesNavMesh>())
				{
					GetComponent<RunCirclesNavMesh>().enabled = false;
				}
				if (GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>())
				{
					GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().enabled = false;
				}
				if (GetComponent<NavMeshAgent>())
				{
					GetComponent<NavMeshAgent>().speed = 0f;
				}
				if (GetComponent<CapsuleCollider>())
				{
					GetComponent<CapsuleCollider>().enabled = false;
				}
				if (GetComponent<EnemyAI>())
				{
					GetComponent<EnemyAI>().enabled = false;
				}
				if (GetComponent<Rigidbody>())
				{
					GetComponent<Rigidbody>().isKinematic = true;
				}
				if (GetComponent<NavMeshAgent>())
				{
					GetComponent<NavMeshAgent>().enabled = false;
				}
				// Hides only children named radarSprite; other sprites stay visible.
				SpriteRenderer[] sprites=gameObject.GetComponentsInChildren<SpriteRenderer>();
				foreach (var sprite in sprites)
				{
					if (sprite.transform.name == "radarSprite")
					{
						sprite.transform.gameObject.SetActive(false);
					}
				}
				// The whole object is deactivated five seconds later, so the body stays in the
				// scene until then.
				Invoke("Disable", 5f);
                #endregion
            }
        }
	public void CallGetHitFromAnimator()
    {
        // 1000 damage with no blood, enough to kill any enemy with 1000 health or less.
        GetHit(1000, false);
    }
	public void Disable()
	{
		gameObject.SetActive(false);
	}

    private void OnMouseDown()
    {
        // Clicking the enemy turns the player to face it.
        gameManager.player.transform.LookAt(transform);
    }
     void OnCollisionEnter(Collision col)
    {
        // Collision with an object tagged PlayerCar deals the same 1000-damage, no-blood hit.
        if (col.gameObject.CompareTag("PlayerCar"))
        {
            GetHit(1000,false);
        }
    }
}
