/*
 * Shows and saves the "Music" volume: the slider is loaded from the audio manager on enable, and
 * each change is written back.
 */
using UnityEngine;

public class SettingsMusicSlider : SliderChangeHandler
{
    void OnEnable()
    {
        UISlider thisSlider = GetComponent<UISlider>();
        // Reloaded on every enable, so the slider matches the saved volume each time the panel
        // opens.
        thisSlider.sliderValue = GameManager.Instance.AudioManager.GetCategoryVolume("Music", false);
    }

    protected override void OnValueChanged(float value)
    {
        GameManager.Instance.AudioManager.SetCategoryVolume("Music", value);
    }
     
}
