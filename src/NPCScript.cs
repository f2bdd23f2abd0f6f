/*
 * Tracks an NPC's health through its HealthManager: GetHit subtracts damage and plays GetHit, and
 * at zero or below it clamps health to 0 and sets Dead, after which later hits do nothing.
 * SetCanBeHit clears canBeHit for 0.4 s.
 */
using System.Collections;
using UnityEngine;

public class NPCScript : MonoBehaviour {

	public Animator animator;
	public bool isDead;
	public bool canBeHit = true;
	HealthManager hm;

	void Awake()
	{
		animator = GetComponent<Animator>();
		hm = GetComponent<HealthManager>();
	}

	public void SetCanBeHit()
	{
		canBeHit = false;
		StartCoroutine("CanBeHit");
	}
	IEnumerator CanBeHit()
	{
		yield return new WaitForSeconds(0.4f);
		canBeHit = true;
	}

	public void GetHit(int damage, bool showBlood = true)
	{
		if (isDead)
			return;
		hm.health -= damage;
		animator.SetTrigger("GetHit");
		if (hm.health <= 0)
		{
			hm.health = 0;
			isDead = true;
			animator.SetBool("Dead", true);
		}
	}
}
