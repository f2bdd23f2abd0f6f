/*
 * Each Update casts a ray from the muzzle and notes whether it hits the Player; FireButton plays
 * the shot sound and, when that last ray hit the Player, subtracts damage from its health.
 */
using UnityEngine;

public class WeaponManagerScript : MonoBehaviour {

	public Transform muzzle;
	public float damage = 10;
	public AudioClip fireSound;
	public bool lookingAtEnemy;
	RaycastHit hit;

	void Update()
	{
		lookingAtEnemy = Physics.Raycast(muzzle.position, muzzle.forward, out hit) && hit.collider.CompareTag("Player");
	}

	public void FireButton()
	{
		GetComponent<AudioSource>().PlayOneShot(fireSound);
		if (lookingAtEnemy)
		{
			hit.collider.GetComponent<Invector.vCharacter>().currentHealth -= damage;
		}
	}
}
