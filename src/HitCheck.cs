/*
 * Subtracts damage from a touched player's health, but only while the linked enemy is hitting.
 */
using UnityEngine;

public class HitCheck : MonoBehaviour {

	public EnemyAI enemy;
	public float damage = 10;

	void OnTriggerEnter(Collider col)
	{
		if (enemy.hitting && col.CompareTag("Player"))
		{
			col.GetComponent<Invector.vCharacter>().currentHealth -= damage;
		}
	}
}
