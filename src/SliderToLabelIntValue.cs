using UnityEngine;

/// <summary>
/// Sets a uilabel reference to slider's output and sets label string equal to slider value.
/// </summary>
public class SliderToLabelIntValue : SliderChangeHandler
{
    public UILabel m_intLabel;
    public int m_multiplyValue = 9;

    protected override void OnValueChanged(float value)
    {
        // Display slider value in label
        if (m_intLabel != null)
        {
            int maxValue = this.gameObject.GetComponent<UISlider>().numberOfSteps - 1;
            // Multiplying and dividing by m_multiplyValue cancel, so the label is value × (steps -
            // 1) + 1. For example, 5 steps at 0.5 shows 3.
            m_intLabel.text = ((value * maxValue * m_multiplyValue) / m_multiplyValue + 1f).ToString();
        }
    }
}
