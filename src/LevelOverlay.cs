using UnityEngine;

/// <summary>
/// The touch controls drawn over a level: the screen areas of the jump, attack and zap buttons, and
/// the on-screen stick that shows while the move finger is down.
/// </summary>
public class LevelOverlay : MonoBehaviour
{
	/// <summary>
	/// Button areas in screen pixels with a top-left origin, as GUI rects are.
	/// </summary>
	public Rect m_jumpArea;
	public Rect m_attackArea;
	public Rect m_zapArea;

	/// <summary>
	/// The stick's base sits where the move finger came down and its thumb where it is now.
	/// </summary>
	public GUITexture m_stickBase;
	public GUITexture m_stickThumb;

	private bool m_stickMoved;

	public Rect GetJumpArea()
	{
		return m_jumpArea;
	}

	public Rect GetAttackArea()
	{
		return m_attackArea;
	}

	public Rect GetZapArea()
	{
		return m_zapArea;
	}

	public void UpdateMotionGUI(Vector2 start, Vector2 end, Vector2 normalized)
	{
		PlaceAt(m_stickBase, start);
		PlaceAt(m_stickThumb, end);
		m_stickMoved = true;
	}

	void LateUpdate()
	{
		// The touch handler updates the stick every frame the move finger is down, so a frame
		// without an update means the finger has gone.
		if (!m_stickMoved)
		{
			m_stickBase.enabled = false;
			m_stickThumb.enabled = false;
		}
		m_stickMoved = false;
	}

	private void PlaceAt(GUITexture image, Vector2 screenPosition)
	{
		// Touch positions and pixel insets both have a bottom-left origin.
		Rect inset = image.pixelInset;
		inset.x = screenPosition.x - inset.width * 0.5f;
		inset.y = screenPosition.y - inset.height * 0.5f;
		image.pixelInset = inset;
		image.enabled = true;
	}
}
