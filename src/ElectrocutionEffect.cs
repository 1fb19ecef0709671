using UnityEngine;

public class ElectrocutionEffect : MonoBehaviour
{
	public bool IsBeingZapped() { return false; }
	public void OnBeginZap() { }
	public void OnEndZap() { }
}
