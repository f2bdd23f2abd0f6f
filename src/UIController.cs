/*
 * Holds the in-game UI objects; LevelComplete and LevelFailed each hide InGameUI and then show
 * their own end panel.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public GameObject cash_text_UI, lockPick_Count_UI, people_text_UI;
	public GameObject InGameUI, blockedAreaText;
	public GameObject levelCompletePanel, levelFailedPanel;

	public void LevelComplete()
	{
		InGameUI.SetActive(false);
		levelCompletePanel.SetActive(true);
	}

	public void LevelFailed()
	{
		InGameUI.SetActive(false);
		levelFailedPanel.SetActive(true);
	}
}
