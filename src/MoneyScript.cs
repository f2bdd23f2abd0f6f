/*
 * A pickup that adds amount to the GameManager's cash when a Player-tagged collider enters its
 * trigger.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour 
{
	public float amount;
	private GameManager gm;
	void Start () 
	{
		gm = GameObject.Find ("GameManager").GetComponent <GameManager> ();
	}

	void OnTriggerEnter(Collider col)
	{
			if(col.gameObject.CompareTag("Player"))
			{
				gm.AddCash (amount);
				gameObject.GetComponent <AudioSource> ().Play ();
				// Hides the pickup and stops its collisions at once, but delays Destroy by two
				// seconds so the sound can finish.
				gameObject.GetComponent <Renderer> ().enabled = false;
				gameObject.GetComponentInParent <Collider> ().enabled = false;
				Destroy (gameObject, 2);
			}
	}
}
