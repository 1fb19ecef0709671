using UnityEngine;

public class LevelOverlay : MonoBehaviour
{
	public Rect GetJumpArea() { return new Rect(); }
	public Rect GetAttackArea() { return new Rect(); }
	public Rect GetZapArea() { return new Rect(); }
	public void UpdateMotionGUI(Vector2 start, Vector2 end, Vector2 normalized) { }
}
