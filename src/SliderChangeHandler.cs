/*
 * Subclasses get every value change of this GameObject's UISlider through OnValueChanged.
 */
using UnityEngine;

public abstract class SliderChangeHandler : MonoBehaviour
{
	protected virtual void Awake()
	{
		UISlider slider = this.GetComponent<UISlider>();
		slider.onValueChange += OnValueChanged;
	}

	protected abstract void OnValueChanged(float value);
}
