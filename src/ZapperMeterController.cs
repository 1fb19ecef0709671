using UnityEngine;

public class ZapperMeterController : MonoBehaviour
{
	public void Initialize() { }
}
