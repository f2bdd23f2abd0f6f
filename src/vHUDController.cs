/*
 * GetHealth copies the value it is given onto the HUD's health slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class vHUDController : MonoBehaviour {

	public Slider healthSlider;

	public void GetHealth(float value)
	{
		healthSlider.value = value;
	}
}
