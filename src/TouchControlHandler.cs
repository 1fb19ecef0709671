/*
 * Turns screen touches into a thumbstick offset and button states for the caller. A finger landing
 * on the left half of the screen becomes the movement stick, measured from where it landed. A
 * finger on the right half claims the zap, jump or attack area supplied by the LevelOverlay. Each
 * claimed finger id holds its control until that touch ends or is canceled. ProcessTouchEvents
 * does nothing until Update has found the overlay, and it writes its results into the caller's ref
 * arguments.
 */
using UnityEngine;

public class TouchControlHandler : MonoBehaviour
{
    // consts
    const float horizontalSwipeSensitivity = 2.0f;
    const float verticalSwipeSensitivity = 2.0f;
    const int TOUCH_NOT_FOUND = -1;

    // publics
    public float m_touchSensitivityMinimum = 0.025f;
    public float m_touchSensitivityMaximum = 0.1f;

    // privates	
    float m_thumbstickSensitivity = 0.5f;
    float m_deadZone = 0.1f;
    Vector2 m_startMoveTouch;
    Vector2 m_endMoveTouch;
    Vector2 m_maxTouchOffset = new Vector2(50.0f, 50.0f);
    Vector2 m_normalizedTouchCoords;
    Vector2 m_quickSwipe;

    LevelOverlay m_overlay;
    /// <summary>
    /// Finger id that owns each control, or TOUCH_NOT_FOUND while free; one finger per control.
    /// </summary>
    int m_touchIdForJump = TOUCH_NOT_FOUND;
    int m_touchIdForMovement = TOUCH_NOT_FOUND;
    int m_touchIdForAttack = TOUCH_NOT_FOUND;
    int m_touchIdForZap = TOUCH_NOT_FOUND;
    

    private enum TouchActionType
    {
        Move,
        Jump,
        Attack,
        Fire,
        None,
    };
    
    public Vector2 NormalizedTouchOffset
    {
        get { return m_normalizedTouchCoords; }
    }

    public Vector2 QuickSwipe
    {
        get
        {
            return m_quickSwipe;
        }
    }

    public Vector2 MaxTouchOffset
    {
        get { return m_maxTouchOffset; }
    }

    public float TouchSensitivity
    {
        get { return m_thumbstickSensitivity; }
        set 
		{   
			m_thumbstickSensitivity = value;
			CalcTouchMaxOffsets();
		}
    }
	
	/// <summary>
	/// A higher sensitivity gives a smaller stick radius. At 0.5 the fraction is Lerp(0.025, 0.1,
	/// 0.5) = 0.0625, which on a 1024-pixel-wide screen is a 64-pixel radius.
	/// </summary>
	void CalcTouchMaxOffsets()
	{
		float screenFraction = Mathf.Lerp(m_touchSensitivityMinimum, m_touchSensitivityMaximum, 1 - m_thumbstickSensitivity);
		float maxOffset = Screen.width * screenFraction;
		m_maxTouchOffset = new Vector2(maxOffset, maxOffset);
	}

    void Awake()
    {
        CalcTouchMaxOffsets();
    }

    void Update()
    {
        // acquire overlay 
        if (m_overlay == null)
        {
            m_overlay = FindObjectOfType(typeof(LevelOverlay)) as LevelOverlay;

            if (m_overlay != null)
            {
                AdjustForDeadZone(ref m_maxTouchOffset.x);
                AdjustForDeadZone(ref m_maxTouchOffset.y);
            }
        }
    }

    public void ProcessTouchEvents(ref bool jumpPressed, ref bool attackPressed, ref bool firePressed, ref bool skipPressed, ref float verticalDragOffset, ref float horizontalDragOffset)
    {
        // With no touches or no overlay, every ref argument keeps the value the caller passed in.
        if (Input.touchCount == 0 || m_overlay == null)
            return;

        ProcessFloatingControls(ref jumpPressed, ref attackPressed, ref firePressed, ref skipPressed);

        // update overlay during movement touch
        if (m_touchIdForMovement != TOUCH_NOT_FOUND)
        {
            m_overlay.UpdateMotionGUI(m_startMoveTouch, m_endMoveTouch, m_normalizedTouchCoords);
        }

        // calc the non normalized version, zero once no finger holds the movement
        
        Vector2 rawOffset = (m_touchIdForMovement != TOUCH_NOT_FOUND) ? m_endMoveTouch - m_startMoveTouch : Vector2.zero;
        
        verticalDragOffset = rawOffset.y;
        horizontalDragOffset = rawOffset.x;
    }

	/// <summary>
	/// Ownership is checked in the order movement, jump, attack, zap; a finger that owns nothing
	/// yields None.
	/// </summary>
	private TouchActionType GetTouchActionType(Touch t)
	{
		if (m_touchIdForMovement == t.fingerId)
		{
			return TouchActionType.Move;
		}

		if (m_touchIdForJump == t.fingerId)
		{
			return TouchActionType.Jump;
		}
		
		if (m_touchIdForAttack == t.fingerId)
		{
			return TouchActionType.Attack;
		}

		if (m_touchIdForZap == t.fingerId)
		{
			return TouchActionType.Fire;
		}

		return TouchActionType.None;
	}
	
	void ProcessFloatingControls(ref bool jumpPressed, ref bool attackPressed, ref bool firePressed, ref bool skipPressed)
	{
		Rect jumpArea = m_overlay.GetJumpArea();
		Rect attackArea = m_overlay.GetAttackArea();
		Rect zapArea = m_overlay.GetZapArea();
		
		float halfScreenWidth = Screen.width / 2f;
		
		// simple toggle for skip
		int skipPressedTouchCount = 0;

		foreach (Touch touch in Input.touches)
		{
			TouchActionType touchActionType = GetTouchActionType(touch);

			switch (touch.phase)
			{
				case TouchPhase.Began:
					skipPressedTouchCount++;

					// Flips y so the touch can be tested against the overlay rects, whose y runs
					// downward.
					Vector2 checkTouch  = new Vector2(touch.position.x, Screen.height - touch.position.y);
					
					// new touch
					if (touch.position.x > halfScreenWidth)
					{
						// On the right half the zap area is tested first, then jump, then attack;
						// the first hit wins even if that control is already held.
						if (zapArea.Contains(checkTouch))
						{
							// zap
							if (m_touchIdForZap == TOUCH_NOT_FOUND)
							{
								m_touchIdForZap = touch.fingerId;
								firePressed = true;
							}
						}
						else if (jumpArea.Contains(checkTouch))
						{
						  // jump
							if (m_touchIdForJump == TOUCH_NOT_FOUND)
							{
								m_touchIdForJump = touch.fingerId;
								jumpPressed = true;
							}
						}
						else if (attackArea.Contains(checkTouch))
						{
							// attack
							if (m_touchIdForAttack == TOUCH_NOT_FOUND)
							{
								m_touchIdForAttack = touch.fingerId;
								attackPressed = true;
							}
						}
					}
					else
					{
						// move
						if (m_touchIdForMovement == TOUCH_NOT_FOUND)
						{
							// The stick's origin is where this finger landed, and it stays there
							// until the finger lifts.
							m_touchIdForMovement = touch.fingerId;
							m_startMoveTouch = touch.position;
							m_endMoveTouch = touch.position;
						}
					}
					

					
					break;
					
				case TouchPhase.Stationary:
					skipPressedTouchCount++;

					// Stationary and Moved handle fingers alike: the stick offset is updated and
					// held buttons are re-asserted as pressed each call.
					switch (touchActionType)
					{
						case TouchActionType.Move:
                            m_endMoveTouch = touch.position;
							Vector2 offset = touch.position - m_startMoveTouch;
							SetTouchControlMotion(offset);
							break;
						case TouchActionType.Jump:
							jumpPressed = true;
					    	break;
                        case TouchActionType.Attack:
						    attackPressed = true;
							break;
                        case TouchActionType.Fire:
						    firePressed = true;
							break;
					}
					break;
				
				case TouchPhase.Moved:
					skipPressedTouchCount++;

					switch (touchActionType)
					{
						case TouchActionType.Move:
                            m_endMoveTouch = touch.position;
							Vector2 offset = touch.position - m_startMoveTouch;
							SetTouchControlMotion(offset);
							break;
						case TouchActionType.Jump:
							jumpPressed = true;
					    	break;
                        case TouchActionType.Attack:
						    attackPressed = true;
							break;
                        case TouchActionType.Fire:
						    firePressed = true;
							break;
					}
					break;
	
				// remove and clear last control point, whether the touch ended or the system
				// cancelled it
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					// Releasing the movement finger zeroes the normalised offset and quick swipe;
					// releasing a button frees its slot and reports it released.
					switch (touchActionType)
					{
						case TouchActionType.Move:
							m_touchIdForMovement = TOUCH_NOT_FOUND;
							SetTouchControlMotion(Vector2.zero);
                            m_quickSwipe = Vector2.zero;
							break;
						case TouchActionType.Jump:
							m_touchIdForJump = TOUCH_NOT_FOUND;
							jumpPressed = false;
							break;
                        case TouchActionType.Attack:
						    m_touchIdForAttack = TOUCH_NOT_FOUND;
							attackPressed = false;
							break;
                        case TouchActionType.Fire:
						    m_touchIdForZap = TOUCH_NOT_FOUND;
							firePressed = false;
							break;
					}
					break;
			}
		}
		// Skip reads true whenever any finger is down and not ending, whether or not it owns a
		// control.
		skipPressed = (skipPressedTouchCount > 0);
	}

    // sets the offset for touch
    void SetTouchControlMotion(Vector2 offset)
    {
        // Dead zone, then clamp, then divide by the radius. For example, a 30-pixel drag becomes
        // 29.9 / 63.9 ≈ 0.47, and a -100 drag clamps to -1.
        AdjustForDeadZone(ref offset.x);
        AdjustForDeadZone(ref offset.y);

        offset.x = Mathf.Clamp(offset.x, -m_maxTouchOffset.x, m_maxTouchOffset.x);
        offset.y = Mathf.Clamp(offset.y, -m_maxTouchOffset.y, m_maxTouchOffset.y);
     
        m_normalizedTouchCoords.x = offset.x / m_maxTouchOffset.x;
        m_normalizedTouchCoords.y = offset.y / m_maxTouchOffset.y;
    }

    /// <summary>
    /// Frees all four controls without touching drag positions or the quick swipe.
    /// </summary>
    public void ResetTouches()
    {
        m_touchIdForAttack = TOUCH_NOT_FOUND;
        m_touchIdForZap = TOUCH_NOT_FOUND;
        m_touchIdForJump = TOUCH_NOT_FOUND;
        m_touchIdForMovement = TOUCH_NOT_FOUND;
        m_normalizedTouchCoords = Vector3.zero;
    }

    void AdjustForDeadZone(ref float moveVal)
    {
        // Values inside ±0.1 become 0; larger ones move toward zero by 0.1, so 30 becomes 29.9
        // with no jump at the edge.
        if (moveVal > -m_deadZone && moveVal < m_deadZone)
            moveVal = 0.0f;
        else if (moveVal < 0.0f)
            moveVal = moveVal + m_deadZone;
        else
            moveVal = moveVal - m_deadZone;
    }
}
