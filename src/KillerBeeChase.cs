using UnityEngine;

public class KillerBeeChase : MonoBehaviour {
	
	//the speed of the configuration chasing
	public float m_speed = 50.0f;
	//how close in front of the target the bee gets before it attacks
	public float m_distanceToAttack = 10.0f;
	
	//how fastthe bee will track relative to the player far away
	public float m_farTrackSpeed = 5.0f;
	//how fast the bee will track relative to the player when nead
	public float m_nearTrackSpeed = 1.0f;
	//how far away from the player until it will track at full speed
	public float m_farDistance = 100f;
	//how close until it loses all extra tracking ability
	public float m_nearDistance = 25f;
	
	//how far it will track the player at a maximum when far away
	public Vector3 m_farMaxTargetOffset;
	//how far it will track the player at a maximum when nead
	public Vector3 m_nearMaxTargetOffset;
	
	//how much banking
	public float m_maxBankingAngle = 20.0f;
	
	
	public Transform m_target;
	public GameObject m_objectToDamage;
	
	//components
	private Rigidbody m_rigidbody;
	private Animator m_animator;
	
	
	private Vector2 m_currentTrackVelocity;//velocity x and y is relative to the axis of the bee
	
	private Vector3 m_trackVector;
	private Vector3 m_trackUpVec;
	private Vector3 m_trackRightVec;
	
	// Use this for initialization
	void Start () {
		m_rigidbody = rigidbody;
        m_animator = gameObject.GetComponent<Animator>();
		
        m_animator.SetBool("Chase", true);
		
		// Axis from target to bee, fixed at Start; distAway below is measured along it, so it
		// stays positive while the bee is on its starting side.
		m_trackVector = (transform.position - m_target.position).normalized;
		transform.LookAt(m_target.position);
		m_trackUpVec = transform.up;
		m_trackRightVec = transform.right;
        
	}
	
	
	void FixedUpdate() {
	
		// LookAt resets the whole rotation every step, so the roll added below never builds up
		// across steps.
		transform.LookAt(m_target.position);
	
		// Random nudge of at most 0.25 per step; the sum is then capped at unit length so weaving
		// stays bounded.
		Vector2 velocityForce = Random.insideUnitCircle/4.0f;
		m_currentTrackVelocity.x += velocityForce.x;
		m_currentTrackVelocity.y += velocityForce.y;
		if(m_currentTrackVelocity.magnitude > 1.0f)
		{
			m_currentTrackVelocity.Normalize();
		}
		Vector3 trackVec = m_currentTrackVelocity.x * transform.right + m_currentTrackVelocity.y * transform.up;
		
		Vector3 toTarget = m_target.position - transform.position;
		float distAway = -Vector3.Dot(m_trackVector, toTarget);
		
		// Blend weight from 0 (near) to 1 (far). For example near 25, far 100, distAway 62.5 gives
		// 0.5. m_farDistance must differ from m_nearDistance.
		float maxOffsetWeight = (distAway - m_nearDistance) / (m_farDistance - m_nearDistance);
		if(maxOffsetWeight > 1.0f)
			maxOffsetWeight = 1.0f;
		else if(maxOffsetWeight < 0.0f)
			maxOffsetWeight = 0.0f;
		
		// The Vector2 conversion drops z, so only the x and y offsets are used.
		Vector2 maxOffset = ((m_farMaxTargetOffset - m_nearMaxTargetOffset) * maxOffsetWeight + m_nearMaxTargetOffset);
		float trackSpeed = (m_farTrackSpeed - m_nearTrackSpeed) * maxOffsetWeight + m_nearTrackSpeed;
		
		trackVec *= trackSpeed * Time.fixedDeltaTime;
		Vector3 trackedPosition = transform.position + trackVec;
		
		Vector3 toTrackedTarget = trackedPosition - m_target.position;
		// Offsets are measured against the right and up axes captured at Start, not the current
		// ones.
		float rightDist = Vector3.Dot(m_trackRightVec, toTrackedTarget);
		float upDist = Vector3.Dot(m_trackUpVec, toTrackedTarget);
		
		// Past the allowed offset, the weave on that axis stops and the step is pulled back toward
		// the limit.
		if(rightDist > maxOffset.x)
		{
			m_currentTrackVelocity.x = 0.0f;
			trackVec -= m_trackRightVec * (rightDist - maxOffset.x);
		}
		else if(rightDist < -maxOffset.x)
		{
			m_currentTrackVelocity.x = 0.0f;
			trackVec -= m_trackRightVec * (rightDist + maxOffset.x);
		}
		if(upDist > maxOffset.y)
		{
			m_currentTrackVelocity.y = 0.0f;
			trackVec -= m_trackUpVec * (upDist - maxOffset.y);
		}
		else if(upDist < -maxOffset.y)
		{
			m_currentTrackVelocity.y = 0.0f;
			trackVec -= m_trackUpVec * (upDist + maxOffset.y);
		}
		
		
		
		
		// Roll is proportional to sideways weave, reaching m_maxBankingAngle at x = 1.
		float banking = m_maxBankingAngle * m_currentTrackVelocity.x;
		Quaternion rollRot = Quaternion.Euler(0.0f, 0.0f, -banking);//two bees tracking n needing banking will work slightly differntly speed wise
		
		transform.rotation = rollRot * transform.rotation;
		// trackVec is already this step's offset, scaled by the track speed and the timestep above.
		m_rigidbody.MovePosition(m_rigidbody.position + transform.forward * m_speed * Time.fixedDeltaTime + trackVec);
		
		
		
		//check distance
		toTarget = m_target.position - transform.position;
		float frontDistance = Vector3.Dot(transform.forward, toTarget);
		if(frontDistance < m_distanceToAttack)
		{
			// Destroy takes effect at the end of the frame, so gameObject is still valid as
			// attackingObject below; switched off, the bee stings no more in this frame's later
			// physics steps.
			Destroy(gameObject);
			enabled = false;
			
			// SendMessage logs an error if nothing on m_objectToDamage handles TakeDamage.
			m_objectToDamage.SendMessage("TakeDamage", new DamageInfo() { attackingObject = gameObject, damageAmount = 1, damageType = DamageInfo.DamageType.None });
		}
		else if (frontDistance < m_nearDistance)
		{	
			// Attack is set once inside near range and never cleared here.
			m_animator.SetBool("Attack", true);
		}
	}
}
