using UnityEngine;

/// <summary>
/// Lets the device back key and the pad's cancel button work the menus: a fresh press clicks the
/// button that the current panel named for it (SetBackButton and SettingsPanel name them).
/// </summary>
public class BackButtonManager : MonoBehaviour
{
	private GameObject m_backButton;
	private GameObject m_cancelButton;

	public GameObject CurrentBackButton
	{
		set { m_backButton = value; }
	}

	public GameObject CurrentCancelButton
	{
		set { m_cancelButton = value; }
	}

	void Update()
	{
		// Android's back key arrives as Escape. Only one button is clicked a frame, as its click
		// may name the next ones.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Press(m_backButton);
		}
		else if (Input.GetButtonDown("Cancel"))
		{
			Press(m_cancelButton);
		}
	}

	private void Press(GameObject button)
	{
		// Sent as NGUI sends a click; a hidden or missing button takes no click.
		if (button != null)
		{
			button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
