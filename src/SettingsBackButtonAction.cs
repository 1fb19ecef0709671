using UnityEngine;

public class SettingsBackButtonAction : MonoBehaviour
{
	public GameObject SettingsPanel { set { } }
	public GameObject PanelToGoBackTo { set { } }
}
