using UnityEngine;

/// <summary>
/// Left or right along the side-scrolling axis.
/// </summary>
public class DirectionUtil
{
	public enum DIRECTION
	{
		LEFT,
		RIGHT
	}

	/// <summary>
	/// The way the object faces: right when its forward axis points along +x, left otherwise.
	/// </summary>
	public static DIRECTION DetectDirection(GameObject obj)
	{
		return obj.transform.forward.x > 0.0f ? DIRECTION.RIGHT : DIRECTION.LEFT;
	}
}
