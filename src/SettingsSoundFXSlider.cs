/*
 * Loads the "soundfx" volume into the slider on enable and saves each slider change back.
 */
using UnityEngine;

public class SettingsSoundFXSlider : SliderChangeHandler
{

	void OnEnable()
	{
		UISlider thisSlider = GetComponent<UISlider>();
		thisSlider.sliderValue = GameManager.Instance.AudioManager.GetCategoryVolume("soundfx", false);
	}

	protected override void OnValueChanged(float value)
	{
		GameManager.Instance.AudioManager.SetCategoryVolume("soundfx", value);
	}
}
