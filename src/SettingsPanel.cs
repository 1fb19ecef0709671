/*
 * Points the settings back button to this panel and switches the back-button manager between that
 * button and the stored next button. SetBackPanel finds the BackButtonManager, so it has to run
 * before SetNextBackButton or ExitSettingsMenu.
 */
using UnityEngine;

public class SettingsPanel : MonoBehaviour
{
	public SettingsBackButtonAction m_settingsBackButton;
	private GameObject m_nextBackButton;
	private BackButtonManager m_backManager;

	void Start()
	{
		m_settingsBackButton.SettingsPanel = gameObject;
	}

	private void SetBackButton(GameObject backButton)
	{
		m_backManager.CurrentBackButton = backButton;
	}

	public void ExitSettingsMenu()
	{
		SetBackButton(m_nextBackButton);
	}

	/// <summary>
	/// Stores where to return to, then makes the settings back button current until
	/// ExitSettingsMenu restores nextBackButton.
	/// </summary>
	public void SetNextBackButton(GameObject nextBackButton)
	{
        m_nextBackButton = nextBackButton;
        SetBackButton(m_settingsBackButton.gameObject);
	}

	public void SetBackPanel(GameObject panelToGoBackTo, UIButtonKeys buttonToSelect)
	{
		// Searches every scene object, so when several have a BackButtonManager, the last one
		// found is kept.
		GameObject[] sceneObjects = GameObject.FindObjectsOfType<GameObject>();
		foreach (GameObject sceneObject in sceneObjects)
		{
			BackButtonManager backManager = sceneObject.GetComponent<BackButtonManager>();
			if (backManager)
			{
				m_backManager = backManager;
			}
		}
		m_settingsBackButton.PanelToGoBackTo = panelToGoBackTo;
		UIButtonKeys optionButton = m_settingsBackButton.gameObject.GetComponent<UIButtonKeys>();
		optionButton.selectOnClick = buttonToSelect;
	}
}
