using UnityEngine;

/// <summary>
/// The upgrade screen of one weapon: shows the cost and description of the level a mark button
/// picks.
/// </summary>
public class WeaponUIManager : MonoBehaviour
{
	public WeaponManager.WeaponType m_weaponType;
	public UILabel m_costLabel;
	public UILocalize m_descriptionLabel;

	public int DisplayWeaponLevel
	{
		set
		{
			WeaponManager.WeaponData data = WeaponManager.Instance.GetWeaponData(m_weaponType, value);
			m_costLabel.text = data.m_cost.ToString();

			// The description is a localisation key, so the label shows it in the current language.
			m_descriptionLabel.key = data.m_descriptionKey;
			m_descriptionLabel.Localize();
		}
	}
}
