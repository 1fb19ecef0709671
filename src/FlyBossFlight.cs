using UnityEngine;

public class FlyBossFlight : MonoBehaviour
{
	public void UnlockFromPlayer() { }
}
