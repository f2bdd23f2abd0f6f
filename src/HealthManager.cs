/*
 * Holds an object's health as a public integer starting at 100.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour {

	public int health = 100;
}
