/*
 * Smoothly follows a target in a side-scroller once SetTarget has supplied one, and FixedUpdate
 * moves the camera only while that target exists, is active and following is on. Other objects
 * register per-owner bias amounts in five lists (left, right, up, down, out); each Add or Remove
 * call recomputes that direction's largest amount, which PositionCamera turns into an offset from
 * the target. Horizontally the camera sits between target x minus and plus the offset x, at a
 * fraction that drifts with the target CharacterController's x velocity. Start needs an object
 * with the start tag to exist.
 */
using UnityEngine;
using System.Collections;

public class SideScrollerCamera : MonoBehaviour 
{
	/// <summary>
	/// x is half the width of the horizontal follow window, y is added to the target's height, and
	/// z is added to the target's z.
	/// </summary>
	public Vector3 m_cameraOffset = new Vector3(0,0,-10);
	public float m_tilt = 0.0f;
	public float m_yAxisRotation = 0.0f;
	public float m_springiness = 0.1f;
	/// <summary>
	/// Lets the follow fraction leave 0..1 by this much; with 0.25 it stays within -0.25..1.25.
	/// </summary>
	public float m_maxInterpOutsideRange = 0.25f;
	/// <summary>
	/// Used as a per-second factor: each step closes deltaTime × 3 of the remaining gap.
	/// </summary>
	public float m_camTransitionSpeed = 3.0f;

	/// <summary>
	/// Cached largest amount of each list, kept current only by the public Add and Remove methods.
	/// </summary>
	private float m_upBias;
	private float m_downBias;
	private float m_leftBias;
	private float m_rightBias;

	private ArrayList m_downBiased = new ArrayList();
	private ArrayList m_upBiased = new ArrayList();
	private ArrayList m_outBiased = new ArrayList();
	private ArrayList m_leftBiased = new ArrayList();
	private ArrayList m_rightBiased = new ArrayList();
	/// <summary>
	/// Read only while m_outBiased has entries, where it scales the z offset; for example, 2
	/// doubles the distance.
	/// </summary>
	private float m_outBias = 1.0f;

	public string m_tagForStartPoint = "PlayerStart";

	private Transform m_myTransform;
	private GameObject m_target;
	private Transform m_targetTransform;
	private CharacterController m_targetCC;
	private bool m_followTarget = true;
	private bool m_isSingleJump = false;
	private bool m_isDoubleJump = false;

	/// <summary>
	/// Position between the left and right window edges; 0.5 centres the target.
	/// </summary>
	private float m_interpPosition = 0.5f;

	public bool SingleJump
	{
		get { return m_isSingleJump; }
		set { m_isSingleJump = value; }
	}

	public bool DoubleJump
	{
		get { return m_isDoubleJump; }
		set { m_isDoubleJump = value; }
	}

	/// <summary>
	/// One entry per owner; owners are matched by reference, so a repeated Add from the same owner
	/// replaces its amount.
	/// </summary>
	private class BiasEntry
	{
		public object owner;
		public float bias;
	}

	public bool FollowTarget
	{
		get { return m_followTarget; }
		set { m_followTarget = value; }
	}



	public void ResetInterp()
	{
		m_interpPosition = 0.5f;
	}

	void Start()
	{
		m_myTransform = transform;

		GameObject startObject = GameObject.FindGameObjectWithTag (m_tagForStartPoint);
		// Only the z part of the offset is applied here, and a missing tagged object makes this
		// line throw.
		m_myTransform.position = startObject.transform.position + m_cameraOffset.z * Vector3.forward;
	}

	void FixedUpdate()
	{
		if(m_target != null && m_followTarget == true && m_target.activeInHierarchy == true)
		{
			PositionCamera();
			m_myTransform.rotation = Quaternion.Euler(m_tilt, m_yAxisRotation, 0);
		}
	}

	private BiasEntry GetBiasEntry(ArrayList list, object owner)
	{
		foreach(BiasEntry entry in list)
		{
			if(entry.owner == owner)
			{
				return entry;
			}
		}

		return null;
	}

	private void AddBias(ArrayList list, object biasObject, float biasAmount)
	{
		BiasEntry entry = GetBiasEntry(list, biasObject);
		if(entry != null)
		{
			entry.bias = biasAmount;
		}
		else
		{
			BiasEntry newEntry = new BiasEntry();
			newEntry.owner = biasObject;
			newEntry.bias = biasAmount;
			list.Add(newEntry);
		}
	}

	private void RemoveBias(ArrayList list, object biasObject)
	{
		BiasEntry entry = GetBiasEntry(list, biasObject);
		if(entry != null)
		{
			list.Remove(entry);
		}
	}

	/// <summary>
	/// Starting at zero means an empty list yields 0 and negative amounts never win.
	/// </summary>
	private float GetMaxBias(ArrayList list)
	{
		float maxValue = 0.0f;
		foreach(BiasEntry entry in list)
		{
			maxValue = Mathf.Max(entry.bias, maxValue);
		}

		return maxValue;
	}


	/// <summary>
	/// Example: owners A at 2 and B at 3 give a left bias of 3; removing B drops it to 2.
	/// </summary>
	public void AddLeftBias(object biasObject, float biasAmount)
	{
		AddBias(m_leftBiased, biasObject, biasAmount);
		m_leftBias = GetMaxBias(m_leftBiased);
	}

	public void RemoveLeftBias(object biasObject)
	{
		RemoveBias(m_leftBiased, biasObject);
		m_leftBias = GetMaxBias(m_leftBiased);
	}

	public void AddRightBias(object biasObject, float biasAmount)
	{
		AddBias(m_rightBiased, biasObject, biasAmount);
		m_rightBias = GetMaxBias(m_rightBiased);
	}
	
	public void RemoveRightBias(object biasObject)
	{
		RemoveBias(m_rightBiased, biasObject);
		m_rightBias = GetMaxBias(m_rightBiased);
	}

	public void AddUpBias(object biasObject, float biasAmount)
	{
		AddBias(m_upBiased, biasObject, biasAmount);
		m_upBias = GetMaxBias(m_upBiased);
	}
	
	public void RemoveUpBias(object biasObject)
	{
		RemoveBias(m_upBiased, biasObject);
		m_upBias = GetMaxBias(m_upBiased);
	}
	
	public void AddDownBias(object biasObject, float biasAmount)
	{
		AddBias(m_downBiased, biasObject, biasAmount);
		m_downBias = GetMaxBias(m_downBiased);
	}
	
	public void RemoveDownBias(object biasObject)
	{
		RemoveBias(m_downBiased, biasObject);
		m_downBias = GetMaxBias(m_downBiased);
	}

	public void AddOutBias(object biasObject, float biasAmount)
	{
		AddBias(m_outBiased, biasObject, biasAmount);
		m_outBias = GetMaxBias(m_outBiased);
	}
	
	public void RemoveOutBias(object biasObject)
	{
		RemoveBias(m_outBiased, biasObject);
		m_outBias = GetMaxBias(m_outBiased);
	}

	/// <summary>
	/// m_targetCC stays null without a CharacterController, and then the follow fraction never
	/// changes.
	/// </summary>
	public void SetTarget(GameObject target)
	{
		m_target = target;
		m_targetTransform = m_target.transform;
		m_targetCC = target.GetComponent<CharacterController>();
	}

	public void PositionCamera()
	{
		Vector3 currentPosition = m_myTransform.position;
		Vector3 targetPosition = m_targetTransform.position;

		bool biasUp = m_upBiased.Count > 0;
		// Double jump suppresses the up bias; without up entries it forces the down branch, which
		// offsets by 0 if there are no down entries.
		bool applyUpBias = biasUp && !m_isDoubleJump;
		bool applyDownBias = m_downBiased.Count > 0 || (m_isDoubleJump && !biasUp);

		float minXPosition = targetPosition.x - m_cameraOffset.x;
		float maxXPosition = targetPosition.x + m_cameraOffset.x;
		Vector3 targetOffset = Vector3.zero;

		if(applyDownBias)
		{
			targetOffset.y = -m_downBias;
		}
		// Up is applied after down, so it wins when both apply.
		if(applyUpBias)
		{
			targetOffset.y = m_upBias;
		}
		targetOffset.x -= m_leftBias;
		targetOffset.x += m_rightBias;

		if(m_outBiased.Count > 0)
		{
			targetOffset.z = m_outBias * m_cameraOffset.z;
		}
		else
		{
			targetOffset.z = m_cameraOffset.z;
		}

		minXPosition += targetOffset.x;
		maxXPosition += targetOffset.x;

		// Captured before the velocity update, so velocity only affects the next step's position.
		float interpThisStep = m_interpPosition;
		// Any horizontal bias pins the fraction to the centre, so the bias alone decides x.
		if(m_leftBiased.Count > 0 || m_rightBiased.Count > 0)
		{
			interpThisStep = m_interpPosition = 0.5f;
		}

		if(m_targetCC != null)
		{
			// Example: velocity 10, deltaTime 0.02 and springiness 0.1 add 0.02 per step.
			m_interpPosition += m_targetCC.velocity.x * Time.deltaTime * m_springiness;
			if(m_interpPosition > 1.0f + m_maxInterpOutsideRange)
			{
				m_interpPosition = 1.0f + m_maxInterpOutsideRange;
			}
			else if(m_interpPosition < 0.0f - m_maxInterpOutsideRange)
			{
				m_interpPosition = 0.0f - m_maxInterpOutsideRange;
			}
		}

		// Mathf.Lerp clamps the fraction to 0..1. With target x 0 and offset x 4, a fraction of
		// 1.25 still gives x 4, and the extra 0.25 only delays the move back.
		float cameraXPos = Mathf.Lerp(minXPosition, maxXPosition, interpThisStep);

		Vector3 desiredPosition = new Vector3(cameraXPos, targetPosition.y + targetOffset.y + m_cameraOffset.y, targetPosition.z + targetOffset.z);
		if(m_isSingleJump == true){
			// A single jump keeps the current height, so the camera does not bob.
			desiredPosition.y = currentPosition.y;
		}

		m_myTransform.position = Vector3.Lerp(currentPosition, desiredPosition, Time.deltaTime * m_camTransitionSpeed);
	}
}
