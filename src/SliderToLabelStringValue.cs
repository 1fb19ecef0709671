/*
 * Loads the saved FPS level into the slider once, and saves a level only when the slider is not
 * held down. Awake and Start skip all of this on Shield, or when there is at most one step value.
 */
using UnityEngine;

/// <summary>
/// Shows the slider's position as Low, Medium or High and saves the matching step value as the FPS setting.
/// </summary>
public class SliderToLabelStringValue : SliderChangeHandler
{
    public UILabel m_stringLabel;
    public UILocalize m_localizeComponent;
    public GameObject m_disableGroup;

    public float[] m_stepValues;
    /// <summary>
    /// Cleared while the slider is pressed, so dragging only changes the label; the value is saved
    /// once, on release.
    /// </summary>
    private bool m_canChangeValue;

    protected override void Awake()
    {
        base.Awake();

        m_canChangeValue = true;
        if (UnityDefines.IsShield || m_stepValues.Length <= 1)
        {
            // Hides the whole group, because one or no step values leave nothing to choose.
            m_disableGroup.SetActive(false);
            return;
        }
    }

    void Start()
    {
        if (UnityDefines.IsShield || m_stepValues.Length <= 1)
        {
            // Panel disabled, don't touch it
            return;
        }
        // Init slider with the current limit value
        float limit = (float)PlayerProfile.GetValue("FPSSettingLevel", 1.0f);
        UISlider slider = GetComponent<UISlider>();
        int nearestIndex = 0;
        // Picks the step value closest to the saved limit. Example: steps {30, 45, 60} and limit
        // 50 give distances 20, 5 and 10, so index 1.
        float nearestDistance = Mathf.Abs(limit - m_stepValues[0]);
        for (int i = 1; i < m_stepValues.Length; ++i)
        {
            float distance = Mathf.Abs(limit - m_stepValues[i]);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestIndex = i;
            }
        }
        // Indices 0, 1 and 2 become slider values 0, 0.5 and 1, which the 0.25 and 0.75 thresholds
        // in OnValueChanged map back to the same index.
        slider.sliderValue = nearestIndex * 0.5f;
        Debug.Log("Init slider, fps setting: " + limit.ToString("F2") + " slider: " + slider.sliderValue.ToString("F2"));
    }

    protected override void OnValueChanged(float value)
    {
        // The index comes from the slider only when m_stringLabel is set; otherwise step 0 is
        // saved.
        int valueIdx = 0;
        if (m_stringLabel != null)
        {
            if (value < 0.25f)
            {
                valueIdx = 0;
                m_localizeComponent.key = "Low";
                m_localizeComponent.Localize();
            }
            else if (value < 0.75f)
            {
                valueIdx = 1;
                m_localizeComponent.key = "Medium";
                m_localizeComponent.Localize();
            }
            else 
            {
                valueIdx = 2;
                m_localizeComponent.key = "High";
                m_localizeComponent.Localize();
            }
        }

        // While the slider is held, only the label updates; nothing is saved.
        if (!m_canChangeValue)
        {
            return;
        }
        // Set the value selected by the slider as the fps cap
        PlayerProfile.SetValue(GameManager.Instance.m_disableFPSVariable, true);
        float newValue = m_stepValues[valueIdx];
        Debug.Log("Moving slider, slider: " + value.ToString("F2") + " fps setting: " + newValue.ToString("F2"));
        PlayerProfile.SetValue("FPSSettingLevel", newValue);
        // Update the cap
        GameManager.Instance.UpdateScreenRes();
    }

    public void OnPress(bool isPressed)
    {
        // When the press ends, the slider's current value is applied once through OnValueChanged.
        m_canChangeValue = !isPressed;
        if (m_canChangeValue)
        {
            OnValueChanged(GetComponent<UISlider>().sliderValue);
        }
    }
}
