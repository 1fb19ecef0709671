using UnityEngine;

/// <summary>
/// On the settings menu's back button: a click keeps the settings, closes the menu and shows the
/// panel it was opened from. The button's UIButtonKeys selects the button that panel asked for.
/// </summary>
public class SettingsBackButtonAction : MonoBehaviour
{
	private GameObject m_settingsPanel;
	private GameObject m_panelToGoBackTo;

	public GameObject SettingsPanel
	{
		set { m_settingsPanel = value; }
	}

	public GameObject PanelToGoBackTo
	{
		set { m_panelToGoBackTo = value; }
	}

	void OnClick()
	{
		GameManager.Instance.StoreSettings();

		// Hands the back key back to the button the menu was opened with.
		m_settingsPanel.GetComponent<SettingsPanel>().ExitSettingsMenu();

		NGUITools.SetActive(m_settingsPanel, false);
		NGUITools.SetActive(m_panelToGoBackTo, true);
	}
}
