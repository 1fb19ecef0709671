using UnityEngine;

public class WeaponUIManager : MonoBehaviour
{
	public int DisplayWeaponLevel { set { } }
}
