/*
 * Drives the main menu and level-select screens. Start restores the saved unlock count and
 * graphics choice. Button handlers play a click sound, then run coroutines that cross-fade between
 * panels by toggling FadePanel, with a loading panel shown in between. Each FadePanel toggle
 * reverses the one before, so the coroutines pair them. Loading a level hides both panels, shows
 * hints, waits fifteen seconds and then loads the scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    // UI
    public GameObject[] MMItems;
    public GameObject MMPanel;

    public int LevelsUnlocked;
    public GameObject[] LSItems;
    public GameObject LSPanel;
    public GameObject FadePanel;
    public GameObject[] allLevels;
    /// <summary>
    /// Static, so it keeps its value across scene loads; when true, Start skips the menu intro
    /// animation.
    /// </summary>
    public static bool selectionshow;
    public GameObject loading;
    public GameObject NG_Splash;
    /// <summary>
    /// Static flag that Rate clears for the rest of the session.
    /// </summary>
    public static bool ShowRateUs=true;
	public GameObject SettingsPanel;
	public Button lowQ, highQ;
	public int graphicsQuality;
    public AudioClip Button_Sound;
    public GameObject RateUsPanel;
    private void OnEnable()
    {
        ConsoliAds.Instance.ShowBanner(8);
    }
    public void Exit_Game()
    {
        FindObjectOfType<exit>().Exit();
    }
    private void Start()
	{
        Time.timeScale = 1;
        // Defaults to 8 when nothing is saved; the loop below needs allLevels to hold at least
        // that many entries.
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 8);
		graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);
		// A saved value other than 0 or 1 leaves both quality buttons untouched; either branch
		// writes the same value back to PlayerPrefs.
		if (graphicsQuality == 1)
			HighQ();
		else if (graphicsQuality == 0)
			LowQ();
		if (!selectionshow)
		{
			MainCall();
		}
		for (int i = 0; i < LevelsUnlocked; i++)
		{
			allLevels[i].GetComponent<Button>().interactable = true;
		}
	}
    public void CallRateUsPanel()
    {
        RateUsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
    public void MainCall()
	{
		for (int i = 0; i < MMItems.Length; i++)
		{
			// Invoke by name runs each item's PlayAnim after that item's own delay, so the items
			// animate one after another.
			MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
		}
	}

	public void PlayButton()
	{
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("MMToLS");
	}
	public void More()
	{
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        	Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
	}
    public void Rate()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        ShowRateUs = false;
    }    
    public void NinjaWarLord()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }	
    public void PrivacyPolicy()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("http://studio.example/privacy.html");
    }
    public IEnumerator MMToLS()
	{
		for (int i = 0; i < MMItems.Length; i++)
		{
			MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
		}
		// The toggles alternate: first, wait one second, second with the loading panel shown for
		// three seconds, third, wait one more second, swap to level select, fourth; about five
		// seconds in all.
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		loading.SetActive(true);
		MMPanel.SetActive(false);
		yield return new WaitForSeconds(3f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);
		LSPanel.SetActive(true);
		loading.SetActive(false);
		for (int i = 0; i < LSItems.Length; i++)
		{
			LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        ConsoliAds.Instance.ShowInterstitial(1);
	}

	public void BackToMM()
	{		gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);

		StartCoroutine("LSToMM");
	}

	public IEnumerator LSToMM()
	{
		for (int i = 0; i < LSItems.Length; i++)
		{
			LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
		}
		// Going back waits only one second between toggles and shows no loading panel.
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);
		LSPanel.SetActive(false);
		MMPanel.SetActive(true);
		for (int i = 0; i < MMItems.Length; i++)
		{
			MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}
	
	public void LoadLevel(int levelno)
	{
		// Started by name, so levelno passes as the coroutine's single argument and is later used
		// as a build index.
		StartCoroutine("LoadingLevel", levelno);
	}

	public IEnumerator LoadingLevel(int levelno)
	{
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		LSPanel.SetActive(false);
		MMPanel.SetActive(false);
		loading.SetActive(true);
		loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");
        ConsoliAds.Instance.ShowInterstitial(2);
        ConsoliAds.Instance.HideBanner();
        // The fixed fifteen-second wait keeps the hints and the interstitial on screen before the
        // scene switch.
        yield return new WaitForSeconds(15);
        SceneManager.LoadScene(levelno);
	}
	public void Settings()
	{
		SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}

	/// <summary>
	/// Only stores the choice and flips which button can be clicked; the disabled button marks the
	/// active setting.
	/// </summary>
	public void LowQ(){
		PlayerPrefs.SetInt("Graphics",0);
		lowQ.interactable =false;
		highQ.interactable =true;
	}
	public void HighQ(){
		PlayerPrefs.SetInt("Graphics",1);
		lowQ.interactable =true;
		highQ.interactable =false;
	}
}
