using UnityEngine;

/// <summary>
/// The platformer player (Zak or Ara). It walks and jumps through its CharacterController, tells
/// the objects it lands on and leaves, crouches, and fires the zapper and swings the swatter on the
/// input's fire and swat buttons.
/// </summary>
[AddComponentMenu("Player/Player Platformer Controller")]
[RequireComponent(typeof(CharacterController))]
public class PlayerPlatformerController : MonoBehaviour
{
	public float m_walkSpeed = 6.0f;
	public float m_jumpSpeed = 10.0f;

	/// <summary>
	/// The swatter's attack zone, on while a swing lasts.
	/// </summary>
	public Attack m_swatter;
	public float m_swingTime = 0.3f;

	/// <summary>
	/// The zapper, a child of the player whose animator it aims with.
	/// </summary>
	public ZapperMk3Gun m_zapper;

	private CharacterController m_controller;
	private Animator m_animator;
	private float m_verticalSpeed;
	private GameObject m_ground;
	private bool m_touchedGround;
	private bool m_crouchRequested;
	private bool m_cutsceneMode;
	private bool m_firing;
	private float m_swingTimer;
	private bool m_dead;

	void Start()
	{
		m_controller = GetComponent<CharacterController>();
		m_animator = GetComponent<Animator>();

		SideScrollerCamera sideScrollerCamera = FindObjectOfType(typeof(SideScrollerCamera)) as SideScrollerCamera;
		if (sideScrollerCamera != null)
		{
			sideScrollerCamera.SetTarget(gameObject);
		}
	}

	void Update()
	{
		if (m_dead)
		{
			return;
		}

		// The ground is left once a frame goes by without touching it.
		if (m_ground != null && !m_touchedGround)
		{
			LeaveGround();
		}
		m_touchedGround = false;

		InputManager input = GameManager.Instance.InputManager;
		bool takeInput = !m_cutsceneMode;
		float horizontal = takeInput ? input.Horizontal : 0.0f;

		bool crouching = m_crouchRequested || (takeInput && input.CrouchPressed);
		m_animator.SetBool("Crouch", crouching);

		if (takeInput && m_ground != null && input.JumpPressed && input.JumpReleased)
		{
			m_verticalSpeed = m_jumpSpeed;
			LeaveGround();
		}

		if (horizontal != 0.0f)
		{
			transform.rotation = Quaternion.Euler(0.0f, horizontal > 0.0f ? 90.0f : 270.0f, 0.0f);
		}

		m_verticalSpeed += Physics.gravity.y * Time.deltaTime;
		m_controller.Move(new Vector3(horizontal * m_walkSpeed, m_verticalSpeed, 0.0f) * Time.deltaTime);

		if (takeInput)
		{
			UpdateWeapons(input);
		}
	}

	private void UpdateWeapons(InputManager input)
	{
		PlayerInfo.CharacterInfo character = GameManager.Instance.GetCurrentCharacterInfo();

		if (m_zapper != null && character.HasZapper)
		{
			if (!m_firing && input.FirePressed && input.FireReleased)
			{
				m_firing = true;
				SendMessage("OnFire", SendMessageOptions.DontRequireReceiver);
				m_zapper.ZapperLevel = GameManager.Instance.PlayerInfo.ZapperLevel;
				m_zapper.OnBeginAim();
				m_zapper.OnBeginFire();
			}
			else if (m_firing && !input.FirePressed)
			{
				m_firing = false;
				SendMessage("OnEndFire", SendMessageOptions.DontRequireReceiver);
				m_zapper.OnEndFire();
			}
		}

		if (m_swingTimer > 0.0f)
		{
			m_swingTimer -= Time.deltaTime;
			if (m_swingTimer <= 0.0f)
			{
				m_swatter.EnableAttack(false);
			}
		}
		else if (m_swatter != null && character.HasSwatter && input.SwatPressed)
		{
			SendMessage("OnMelee", SendMessageOptions.DontRequireReceiver);
			m_swatter.m_damageInfo.damageType = DamageInfo.DamageType.Swatter_MK1 + GameManager.Instance.PlayerInfo.SwatterLevel;
			m_swatter.EnableAttack(true);
			m_swingTimer = m_swingTime;
		}
	}

	/// <summary>
	/// A hit with the normal pointing up is ground below: the player stands on it, and lands on it
	/// when it is new ground.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (m_dead || hit.normal.y <= 0.5f)
		{
			return;
		}

		m_touchedGround = true;
		float impactSpeed = m_verticalSpeed;
		m_verticalSpeed = 0.0f;
		Vector3 position = transform.position;
		position.y += hit.point.y - m_controller.bounds.min.y;
		transform.position = position;

		if (hit.gameObject != m_ground)
		{
			LeaveGround();
			m_ground = hit.gameObject;
			m_ground.SendMessage("ObjectHasLanded", new LandedParams { gameObject = gameObject, impactForce = impactSpeed }, SendMessageOptions.DontRequireReceiver);
			m_ground.SendMessage("PlayerHasLanded", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void LeaveGround()
	{
		if (m_ground != null)
		{
			m_ground.SendMessage("ObjectHasLeft", gameObject, SendMessageOptions.DontRequireReceiver);
			m_ground.SendMessage("PlayerHasLeft", this, SendMessageOptions.DontRequireReceiver);
		}
		m_ground = null;
	}

	void SetCrouching(bool crouching)
	{
		m_crouchRequested = crouching;
	}

	void SetCutsceneMode(bool cutsceneMode)
	{
		m_cutsceneMode = cutsceneMode;
	}

	void OnAnimatorIK(int layerIndex)
	{
		if (m_zapper != null)
		{
			m_zapper.ProcOnAnimatorIK();
		}
	}

	/// <summary>
	/// A dead player is left where it is, for whatever killed it to hold.
	/// </summary>
	void OnDead(DamageInfo damageInfo)
	{
		m_dead = true;
		GameManager.Instance.OnPlayerDeath();
	}
}
