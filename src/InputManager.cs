/*
 * Polls keyboard, mouse, touch, Shield and joystick input once per frame and exposes the merged
 * result as axes and button flags. Update clears the press flags, ORs in each source that the
 * platform flags allow, and clamps the axes. It then compares against the previous frame's presses
 * to derive the released flags. A released flag is false only while its button stays held across
 * two frames, so pressed and released together mean a fresh press; MenuContinue and SkipCutscene
 * use this to fire once per press. ControlMode passes a per-mode sensitivity to the touch handler
 * set up in Awake.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	private float m_horizontal = 0.0f;
	private float m_vertical = 0.0f;

	private bool m_jumpPressed = false;
	private bool m_swatPressed = false;
	private bool m_firePressed = false;
	private bool m_skipPressed = false;
	private bool m_pausePressed = false;
	private bool m_crouchPressed = false;

	private bool m_jumpReleased = true;
	private bool m_fireReleased = true;
	private bool m_skipReleased = true;
	private bool m_pauseReleased = true;

	public float m_platformerSensitivity = 0.5f;
	public float m_flightSensitivity = 0.5f;
	public float m_shooterSensitivity = 0.5f;

	public enum InputControlMode 
	{
		PLATFORMER,
		FLIGHT,
		SHOOTER
	}
	InputControlMode m_controlMode;

	private TouchControlHandler m_touchControl;

	public TouchControlHandler TouchController
	{
		get { return m_touchControl; }
	}

	public float Horizontal
	{
		get { return m_horizontal; }
	}
	
	public float Vertical
	{
		get { return m_vertical; }
	}

	public bool JumpPressed
	{
		get { return m_jumpPressed; }
	}

	public bool JumpReleased
	{
		get { return m_jumpReleased; }
	}	
	
	public bool SkipCutscene
	{
		get { return MenuContinue || (m_skipPressed && m_skipReleased); }
	}
	
	public bool MenuContinue
	{
		// Trace: if jump is held on frames 1 and 2, this is true on frame 1 only, because frame
		// 2's released flag is false.
		get { return (m_jumpPressed && m_jumpReleased) || (m_pausePressed && m_pauseReleased); }
	}
	
	public bool SwatPressed
	{
		get { return m_swatPressed; }
	}

	public bool FirePressed
	{
		get { return m_firePressed; }
	}

	public bool FireReleased
	{
		get { return m_fireReleased; }
	}
	
	public bool PausePressed
	{
		get { return m_pausePressed; }
	}

	public bool PauseReleased
	{
		get { return m_pauseReleased; }
	}

	public bool CrouchPressed
	{
		get { return m_crouchPressed; }
	}

	public InputControlMode ControlMode
	{
		get { return m_controlMode; }
		// Needs Awake to have run, since m_touchControl is only assigned there.
		set
		{
			m_controlMode = value;
			switch (m_controlMode)
			{
				case InputControlMode.PLATFORMER:
					m_touchControl.TouchSensitivity = m_platformerSensitivity;
					break;
				case InputControlMode.FLIGHT:
					m_touchControl.TouchSensitivity = m_flightSensitivity;
					break;
				case InputControlMode.SHOOTER:
					m_touchControl.TouchSensitivity = m_shooterSensitivity;
					break;
			}
		}
	}
	
	void Awake ()
	{
		// Reuses a TouchControlHandler already on this object and adds one only if none exists, so
		// TouchController is not null after Awake.
		m_touchControl = gameObject.GetComponent<TouchControlHandler>();
		if (m_touchControl == null)
			m_touchControl = gameObject.AddComponent<TouchControlHandler>();
	}

	void Update()
	{
		// Last frame's presses are captured before the flags are cleared below; they feed the
		// released flags at the end of Update.
		bool wasJumpPressed = m_jumpPressed;
		bool wasPausePressed = m_pausePressed;
		bool wasFirePressed = m_firePressed;
		bool wasSkipPressed = m_skipPressed;

		m_horizontal = Input.GetAxis ("Horizontal");
		m_vertical = Input.GetAxis ("Vertical");

		float horizontalDragOffset = 0.0f;
		float verticalDragOffset = 0.0f;

		m_jumpPressed = false;
		m_swatPressed = false;
		m_firePressed = false;
		m_skipPressed = false;
		m_pausePressed = false;

		if (UnityDefines.IsTouch)
		{
			m_touchControl.ProcessTouchEvents (
				ref m_jumpPressed, 
				ref m_swatPressed, 
				ref m_firePressed, 
				ref m_skipPressed,
				ref verticalDragOffset,
				ref horizontalDragOffset);

			// Touch offsets add to the axis values, and the clamp below caps the sum.
			m_horizontal += m_touchControl.NormalizedTouchOffset.x;
			m_vertical	 += m_touchControl.NormalizedTouchOffset.y;
		}
		if (UnityDefines.IsPC)
		{
			m_firePressed |= Input.GetButton ("Mouse Fire");
			m_swatPressed |= Input.GetButtonDown ("Mouse Swat");
		}

		// Both bounds are clamped, so no direction passes full deflection.
		m_horizontal = Mathf.Clamp (m_horizontal, -1.0f, 1.0f);
		m_vertical = Mathf.Clamp (m_vertical, -1.0f, 1.0f);

		// This is a plain assignment, not an OR: pause starts over here from the two keys, and
		// then the Shield and joystick buttons may add to it.
		m_pausePressed = Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu);
		
		if(UnityDefines.IsShield)
		{	
			m_jumpPressed 	|= Input.GetButton ("Shield Jump");
			m_swatPressed 	|= Input.GetButtonDown ("Shield Swat");
			m_firePressed 	|= Input.GetButton ("Shield Fire");
			m_pausePressed  |= Input.GetButton ("Shield Start");
		}

		// Buttons common to all inputs
		m_firePressed				|= Input.GetButton ("Fire");
		m_jumpPressed				|= Input.GetButton ("Jump");
		// Swat uses GetButtonDown, which is true only on the frame of the press, while fire and
		// jump report buttons that are held.
		m_swatPressed				|= Input.GetButtonDown ("Swat");
		
		if (UnityDefines.HasJoystick)
		{
			m_jumpPressed 	|= Input.GetButton ("360 Jump");
			m_swatPressed 	|= Input.GetButtonDown ("360 Swat");
			m_firePressed 	|= Input.GetButton ("360 Fire");
			m_pausePressed  |= Input.GetButton ("360 Start");
		}

		// Crouch reads the clamped, combined vertical axis: a value of -0.6 crouches, but -0.5
		// does not.
		m_crouchPressed = m_vertical < -0.5f;
	
		// Example: jump pressed last frame and still pressed now gives false; jump not pressed now
		// gives true.
		m_jumpReleased = !wasJumpPressed || !m_jumpPressed;
		m_pauseReleased = !wasPausePressed || !m_pausePressed;
		m_fireReleased = !wasFirePressed || !m_firePressed;
		m_skipReleased = !wasSkipPressed || !m_skipPressed;
	}

	void OnLevelWasLoaded()
	{
		// After a scene loads, a jump or pause button that is still held reads as not released, so
		// it does not count as a fresh press.
		m_jumpReleased = !m_jumpPressed;
		m_pauseReleased = !m_pausePressed;
	}

}
