using UnityEngine;

/// <summary>
/// Sets a uilabel reference to slider's output and sets label string equal to slider value.
/// </summary>
public class SliderToLabelValue : SliderChangeHandler
{
    public UILabel m_percantageLabel;
    public bool m_steps;
    public float m_multiplyValue = 1.0f;

    protected override void OnValueChanged(float value)
    {
        // Display slider value in label
        if (m_percantageLabel != null)
        {
            if (m_steps == false)
            {
                // value runs 0..1, so percentages need m_multiplyValue 100. For example, 0.42 ×
                // 100 shows "42%".
                m_percantageLabel.text = (value * m_multiplyValue).ToString("F0") + "%";
            }
            else
            {
                int maxValue = this.gameObject.GetComponent<UISlider>().numberOfSteps - 1;
                // Multiplying and dividing by 100 cancel, so the label is the 1-based step number.
                // For example, 11 steps at 0.3 shows 4.
                m_percantageLabel.text = ((value * maxValue * 100f) / 100f + 1f).ToString();
            }
        }
    }
}
