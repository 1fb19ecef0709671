using UnityEngine;

public class BugMotor : MonoBehaviour
{
	public bool Stunned { set { } }
	public bool TurningAround { get { return false; } }

	public void RunDetectors() { }
}
