/*
 * A shop spot selling a drink or lock picks. While the Player is inside its trigger, it is the
 * game manager's currentItem and the shared buy button shows its cost, e.g. "20$"; leaving clears
 * both. Start finds the active GameManager object by name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class vHealthItem : MonoBehaviour {

	public enum ItemType { Drink_Item, LockPick };
	public ItemType Item_Type;
	public float value;
	public float item_cost;
	public GameObject hud;
	public GameObject buyButton;
	public Text buyText;
	public int noOfBought;
	public UnityEvent NoOfBought = new UnityEvent();
	public UnityEvent ThisBought = new UnityEvent();
	GameManager gm;

	void Start()
	{
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			gm.currentItem = this;
			buyButton.SetActive(true);
			buyText.text = item_cost + "$";
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			gm.currentItem = null;
			buyButton.SetActive(false);
			buyText.text = string.Empty;
		}
	}

	public void ActivateItemUse()
	{
		GetComponent<Collider>().enabled = true;
	}
}
