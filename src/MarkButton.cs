/*
 * Clicking or calling ForceClick sets the weapon manager's displayed weapon level to
 * m_weaponLevel.
 */
using UnityEngine;

public class MarkButton : MonoBehaviour {

	public WeaponUIManager m_weaponManager;
	public int m_weaponLevel;
	
	void OnClick()
	{
		m_weaponManager.DisplayWeaponLevel = m_weaponLevel;
	}
	
	public void ForceClick()
	{
		OnClick();
	}
	
}
