using UnityEngine;

public class FlyChaseCameraController : MonoBehaviour
{
	public float TetherDistance { get; set; }

	public void FOVLerpTo(float fov) { }
}
