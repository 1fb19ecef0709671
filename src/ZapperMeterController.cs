using UnityEngine;

/// <summary>
/// Shows the zapper meter of the platformer HUD only for a character that has the zapper.
/// </summary>
public class ZapperMeterController : MonoBehaviour
{
	public GameObject m_zapperMeter;

	public void Initialize()
	{
		// HasZapper is the current level's state, so each level start shows or hides it afresh.
		bool hasZapper = GameManager.Instance.GetCurrentCharacterInfo().HasZapper;
		NGUITools.SetActive(m_zapperMeter, hasZapper);
	}
}
