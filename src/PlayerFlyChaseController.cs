/*
 * Flies the player along a tracked path while chasing a boss, and restarts the level when the boss
 * gets too far ahead. Each FixedUpdate reads input and eases the steer toward it. It drives the
 * animator, spends boost fuel and sets a target speed through UpdateSpeed. It then eases the real
 * speed toward that target and pushes it to the PathFollow tracker, offsets the player through
 * TetheredObjectController and tilts the body. UpdateSpeed and UpdateSpeedEffects turn speed into
 * camera FOV, jet particles and boost volume. ProcessCollision slows and crashes the player, with
 * a cooldown between hits.
 */
using UnityEngine;

[AddComponentMenu("Player/Player Fly Chase Controller")]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(TetheredObjectController))]
public class PlayerFlyChaseController : MonoBehaviour
{
	public float pitchRotationAmount = 10f;
    public float m_playerSpeed = 100f;
    public float m_boostSpeed = 150f;
    public float m_flyingFOV = 60f;
    public float m_boostFOV = 100f;
    public float m_boostCamDistance = 10f;
    public float m_maxSteeringRoll = 20f;
    public float m_maxSteeringPitch = 20f;
    public float m_horizontalAnimationSensitivity = 0.75f;
    public float m_timeToDisableCollisionsOnObstacle = 2.5f;
    public float m_jetpackTrailAtMaxBoost = 300f;
    public float m_flyEscapeDistance = 150f;
    public float m_speedBoostOnPickup = 20f;
    public float m_speedDropOnCollision = 40f;
    public float m_speedOnCollision = 10f;
    public float m_boostUsageRate = 0.2f;
    public float m_boostPickupFuelAmount = 0.2f;
    public float m_steerAcceleration = 0.01f;
    
    
    
    
    /// <summary>
    /// Steer rates used at the two ends of m_speedRangeForSteeringMap; faster or slower flight
    /// picks a rate between them through MathsHelper.Map.
    /// </summary>
    public RangeFloat m_playerSteerSpeed;
    public RangeFloat m_playerSteerSpeedVertical;
    public RangeFloat m_speedRangeForSteeringMap;
    
    
    public ParticleSystem m_normalJetParticleSystem;
    public ParticleSystem m_boostJetParticleSystem;

    public GameObject m_hitObstacleEffect;

    GameObject m_player;

    // components
    Animator m_animator;
    TetheredObjectController m_tetherController;
    PathFollow m_tracker;
    
    // LerpValues
    float m_playerCurrentSpeed;
    float m_wantedSpeed;
	
	/// <summary>
	/// Seconds left before another collision counts; ProcessCollision sets it and FixedUpdate
	/// counts it down.
	/// </summary>
	float m_lastHitTimer;
    // InputValues;
    bool m_controlEnabled = true;
    Quaternion m_movementRotation;

    Rigidbody m_myBody;
    Transform m_myTransform;

    FlyChaseCameraController m_chaseCameraController;
    FlyBossFlight m_flyBoss;

	public bool isPaused;
	
	public GameObject readyImage;
	
	GameObject m_fly = null;
	/// <summary>
	/// Boost fuel from 0 to 1: TriggerBoost adds to it and caps it at 1, boosting drains it and
	/// floors it at 0.
	/// </summary>
	float m_boostAmount = 0f;
	
	float m_bankingAngle = 0f;
    
    Vector2 m_desiredSteer = Vector2.zero;
    Vector2 m_currentSteer = Vector2.zero;
    
    /// <summary>
    /// Compared in OnBeginAnimationTransition to clear Crash before the death state starts.
    /// </summary>
    static int ANIMATION_DEATH = Animator.StringToHash("Base Layer.Death"); 
    
    // managers
    AudioManager.AudioSourceElementMap m_boostAudioElem;

    #region Awake/Update
    /// <summary>
    /// Awake is called before the first update and is used to initialise variables 
    /// and run one-time only methods
    /// </summary>
    void Awake()
    {
		// Awake needs scene objects tagged "FlyBoss" and "Flight Tracker"; each one's component is
		// read straight away.
		m_fly = GameObject.FindGameObjectWithTag("FlyBoss");
		m_flyBoss = m_fly.GetComponent<FlyBossFlight>();
		
        m_myTransform = transform;
        m_myBody = rigidbody;
        m_lastHitTimer = 0;
        m_boostAudioElem = null;
		
		readyImage.SetActive(false);

        Quaternion quat = Quaternion.Euler(0.0f,0f, 0.0f);
        
        m_myTransform.rotation = quat;
        m_myBody.MoveRotation(quat);
		
		
        m_tetherController = GetComponent<TetheredObjectController>();

        m_animator = GetComponent<Animator>();
        GameObject tracker = GameObject.FindGameObjectWithTag("Flight Tracker");
        m_tracker = tracker.GetComponent<PathFollow>();
        // Tracker and player both start at normal speed, so no speed easing happens on the first
        // step.
        m_tracker.m_speed = m_playerCurrentSpeed = m_playerSpeed;

        m_chaseCameraController = FindObjectOfType(typeof(FlyChaseCameraController)) as FlyChaseCameraController;

        // enable running particle
        
        m_normalJetParticleSystem.gameObject.SetActive(true);
        m_normalJetParticleSystem.enableEmission = true;
        m_normalJetParticleSystem.Play();
        
        m_boostJetParticleSystem.gameObject.SetActive(true);
        m_boostJetParticleSystem.enableEmission = true;
        // The boost trail runs from the start with zero emission; UpdateSpeedEffects raises the
        // rate as speed climbs.
        m_boostJetParticleSystem.emissionRate = 0.0f;
        m_boostJetParticleSystem.Play();
		
        
        m_animator.SetLayerWeight(1,1.0f);
        // Sets the wanted speed, points the camera at the flying FOV and starts the boost audio
        // element.
        UpdateSpeed(m_playerSpeed);
    }

    void FixedUpdate()
    {
        // While paused, the hit cooldown is frozen too, since it is only counted down below.
        if (isPaused)
        {
            return;
        }

        if (m_lastHitTimer > 0)
        {
            m_lastHitTimer -= Time.fixedDeltaTime;
        }

        // inputs
        float aim_horz = 0;
        float aim_vert = 0;
        InputManager inputManager = GameManager.Instance.InputManager;

        if (m_controlEnabled)
        {
            aim_horz = inputManager.Horizontal;
            // With inverted flight controls, pushing up pitches the other way.
            aim_vert = (GameManager.Instance.UseInvertedControlsForFlight) ? -(inputManager.Vertical) : inputManager.Vertical;
        }

        m_desiredSteer.x = aim_horz;
        m_desiredSteer.y = aim_vert;
        
        // Current steer moves toward desired by at most m_steerAcceleration * fixedDeltaTime per
        // step: 0.01 * 0.02 = 0.0002. The last, shorter step adds the remaining delta itself, so
        // the steer lands exactly on the target and a released stick clears Steering.
        Vector2 steerDelta = m_desiredSteer - m_currentSteer;
        
        float steerChange = m_steerAcceleration * Time.fixedDeltaTime;
        float steerMag = Mathf.Min(steerDelta.magnitude, steerChange);
        Vector2 increment = (steerMag < steerChange) ? steerDelta : steerDelta.normalized * steerMag;
        
        m_currentSteer += increment;
        
        // Keeps a diagonal steer from exceeding the length a single axis can reach.
        if (m_currentSteer.magnitude > 1)
        {
            m_currentSteer.Normalize();
        }
        
        // The horizontal scale only affects animation; flight uses m_currentSteer.x unscaled.
        float anim_horz = m_currentSteer.x * m_horizontalAnimationSensitivity;
        float anim_vert = m_currentSteer.y;

        if (anim_horz != 0 || anim_vert != 0)
        {
            m_animator.SetBool("Steering", true);
            
            
            
            // VertToHorz is the horizontal share of the total steer. For example, h 0.3 and v 0.6
            // give 0.3 / 0.9 ≈ 0.33. The sum can't be zero inside this branch.
            float flyingHorz = Mathf.Abs(anim_horz);
            float flyingVert = Mathf.Abs(anim_vert);          
            float steerMagnitude = flyingHorz+flyingVert;
            float horzPct = flyingHorz / steerMagnitude;
            
            m_animator.SetFloat("VertToHorz", horzPct);
            m_animator.SetFloat("Horizontal", anim_horz);
            m_animator.SetFloat("Vertical", anim_vert);
        }
        else
        {
            m_animator.SetBool("Steering", false);
        }

        //check for boosting
        if (inputManager.JumpPressed && m_boostAmount > 0)
        {
            m_boostAmount -= m_boostUsageRate * Time.fixedDeltaTime;
            m_boostAmount = Mathf.Max(0, m_boostAmount);
            m_animator.SetBool("Boost", true);
            UpdateSpeed(m_boostSpeed);
        }
        else
        {
            m_animator.SetBool("Boost", false);
            UpdateSpeed(m_playerSpeed);
        }

        // Steer rates follow the current, eased speed, so they keep changing while the player
        // speeds up or slows after a hit.
        float steerSpeed = MathsHelper.Map(m_playerCurrentSpeed, m_speedRangeForSteeringMap.min, m_speedRangeForSteeringMap.max, m_playerSteerSpeed.min, m_playerSteerSpeed.max);
        float verticalSteerSpeed = MathsHelper.Map(m_playerCurrentSpeed, m_speedRangeForSteeringMap.min, m_speedRangeForSteeringMap.max, m_playerSteerSpeedVertical.min, m_playerSteerSpeedVertical.max);
        
        float steerMod = steerSpeed * Time.fixedDeltaTime;
        float vertSteerMod = verticalSteerSpeed * Time.fixedDeltaTime;

        // Turns the normalised steer into this step's offset in world units.
        aim_horz = m_currentSteer.x * steerMod;
        aim_vert = m_currentSteer.y * vertSteerMod;


        GameManager.Instance.AudioManager.Play("Player Flight","Jetpack",Vector3.zero, m_myTransform);

        // handle speed limits
        m_playerCurrentSpeed = Mathf.Lerp(m_playerCurrentSpeed, m_wantedSpeed, 2.0f*Time.fixedDeltaTime);
        UpdateSpeedEffects();

        m_tracker.m_speed = m_playerCurrentSpeed;

        // handle camera changes
        m_chaseCameraController.TetherDistance = Mathf.Lerp(m_chaseCameraController.TetherDistance, m_boostCamDistance, 0.05f);

        // rotation + motion based on movement controls
        Vector3 offset = new Vector3(aim_horz, aim_vert);
        m_tetherController.Move(offset);

        // handle banking
        float roll = (m_controlEnabled) ? -aim_horz / steerMod * m_maxSteeringRoll : m_bankingAngle;
        float pitch = -aim_vert / vertSteerMod * m_maxSteeringPitch;
        float yaw = 0.0f;
        Quaternion move = Quaternion.Euler(pitch, yaw, roll);

        // lerp to prevent sudden rotational shake
        m_movementRotation = Quaternion.Lerp(m_movementRotation, move, 0.05f);
        
        // Rebuilt each step from the level heading Awake gives the body, not from the body's
        // rotation, which already holds last step's tilt, so the eased tilt is applied once rather
        // than accumulating.
        Quaternion targetRot = Quaternion.identity;
        targetRot *= m_movementRotation;
        m_myTransform.rotation = targetRot;



        #region Distance between objects/Running Away

        // Distances from the tracker to the player and to the fly are added, so the figure grows
        // as either drifts from the tracker.
        Vector3 targetLocation = m_tracker.transform.position;

        float playerDistance = Vector3.Distance(m_myTransform.position,targetLocation);
        
        float flyDistance = Vector3.Distance(m_fly.transform.position,targetLocation);
        // Tenths of the summed distance minus one. For example, 40 + 25 = 65 gives 6 − 1 = 5. With
        // the default escape value of 150, a summed distance of 1510 or more triggers the restart.
        int count = (((int)(flyDistance+playerDistance))/10)-1;
        
        GameManager.Instance.HUDManager.UpdateFlyDistance(count);

        if(count >= m_flyEscapeDistance)
        {
            // Fly escaped. Restart the level
            Application.LoadLevel(Application.loadedLevelName);
        }

        #endregion
    }
    #endregion
    #region Util Methods
    
    
    public void RefillBoost()
    {
        
    }
    
    
    public float GetBoostLevel()
    {
        return m_boostAmount;
    }
    
    /// <summary>
    /// 0 at normal speed and 1 at boost speed. Right after a hit, speed 10 gives (10 − 100) / 50 =
    /// -1.8.
    /// </summary>
    public float GetSpeedLevel()
    {
        return (m_playerCurrentSpeed-m_playerSpeed)/(m_boostSpeed-m_playerSpeed);
    }
    
    public void TriggerBoost()
    {
        // Each pickup adds 0.2, so five pickups fill an empty tank.
        m_boostAmount += m_boostPickupFuelAmount;
        m_boostAmount = Mathf.Min(1, m_boostAmount);
    }
    
    /// <summary>
    /// Sets the current and tracker speed at once instead of easing toward the new normal speed.
    /// </summary>
    public void OverridePlayerSpeeds(float normalSpeed, float boostSpeed)
    {
        m_playerSpeed = normalSpeed;
        m_boostSpeed = boostSpeed;
        m_playerCurrentSpeed = normalSpeed;
        m_tracker.m_speed = m_playerCurrentSpeed;
        UpdateSpeed(normalSpeed);
    }

    #endregion
    /// <summary>
    /// Returns the sign of val as -1, 1, or 0 for exactly zero.
    /// </summary>
    float ForceToNorm(float val)
    {
        if (val < 0.0f)
        {
            return -1.0f;
        }
        else if (val > 0.0f)
        {
            return 1.0f;
        }

        return 0.0f;
    }

    #region Unity Collisions

    /// <summary>
    /// Both collision callbacks share ProcessCollision and its cooldown.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        ProcessCollision(hit.collider);
    }

    void OnCollisionEnter(Collision coll)
    {
        ProcessCollision(coll.collider);
    }

    #endregion    

    void UpdateSpeed(float wantedSpeed)
    {
        // Clamping keeps wanted speed inside [normal, boost], so speedPercent runs 0 to 1. With
        // the defaults it is FOV 60 + 1 × 40 = 100 at full boost.
        m_wantedSpeed = Mathf.Clamp(wantedSpeed, m_playerSpeed, m_boostSpeed);
        float speedPercent = (m_wantedSpeed - m_playerSpeed) / (m_boostSpeed - m_playerSpeed);

        if (m_controlEnabled)
        {
            float fovRange = (m_boostFOV - m_flyingFOV);
            float wantedFOV = m_flyingFOV + (speedPercent * fovRange);
            m_chaseCameraController.FOVLerpTo(wantedFOV);
        }
        else
        {
            m_chaseCameraController.FOVLerpTo(m_boostFOV);
        }

        // Only the first call starts the boost sound; later calls leave m_boostAudioElem
        // unchanged.
        if (m_boostAudioElem == null)
        {
            m_boostAudioElem = GameManager.Instance.AudioManager.Play("Player Flight", "Boost", Vector3.zero, m_myTransform);
        }
    }

    void UpdateSpeedEffects()
    {
        float currPercent = (m_playerCurrentSpeed - m_playerSpeed) / (m_boostSpeed - m_playerSpeed);
        // Emission never drops below 1 and reaches 300 at boost speed; after a hit the percentage
        // is negative and the floor applies. The same percentage goes to the boost volume.
        m_boostJetParticleSystem.emissionRate = Mathf.Max(1.0f,currPercent * m_jetpackTrailAtMaxBoost);
        GameManager.Instance.AudioManager.UpdateVolume(m_boostAudioElem, currPercent);
    }
    
    void ProcessCollision(Collider coll)
    {
        // Hits during the cooldown are ignored entirely, so one crash can't retrigger effects or
        // speed loss.
        if (m_lastHitTimer <= 0)
        {
            if (m_hitObstacleEffect != null)
            {
                GameObject hitEffect = Instantiate(m_hitObstacleEffect, m_myTransform.position, Quaternion.identity) as GameObject;

                // The hit effect prefab is expected to carry an ObjectTracker, which follows the
                // player.
                ObjectTracker tracker = hitEffect.GetComponent<ObjectTracker>();
                tracker.SetTarget(m_myTransform);
            }
			
            m_lastHitTimer = m_timeToDisableCollisionsOnObstacle;

            // Speed drops instantly to m_speedOnCollision; the next FixedUpdate eases it back
            // toward the wanted speed.
            m_playerCurrentSpeed = m_speedOnCollision;
            
            m_tetherController.BlendToNoOffset();

            CameraShakeAnimation cam = FindObjectOfType(typeof(CameraShakeAnimation)) as CameraShakeAnimation;

            if (cam != null)
            {
                cam.OnTriggerShake();
            }

            // Crash stays true until the transition into Death clears it in
            // OnBeginAnimationTransition.
            m_animator.SetBool("Crash", true);
            m_flyBoss.UnlockFromPlayer();
        }
    }

    /// <summary>
    /// On the position of checkpoint reached store the current state
    /// </summary>
    /// <param name="checkpoint"></param>
    void OnCheckPointEntered(Checkpoint checkpoint)
    {
        m_tracker.StoreCurrentState();
    }

    /// <summary>
    /// bankingAngle becomes the fixed roll while controls are off.
    /// </summary>
    void DisableControls(float bankingAngle)
    {
        m_controlEnabled = false;
        m_bankingAngle = bankingAngle;
    }

    void EnableControls()
    {
        m_controlEnabled = true;
    }

    void OnEndAnimationTransition(AnimationEventInfo animEvent)
    {
        
    }

    void OnBeginAnimationTransition(AnimationEventInfo animEvent)
    {
        // if our next state is about to be the death animation, we have to unset this event or it will reboot
        if (animEvent.NextStateInfo.nameHash == ANIMATION_DEATH)
        {
            m_animator.SetBool("Crash", false);
        }
    }
    void OnDestroy()
    {
        if (m_boostAudioElem != null)
        {
            GameManager.Instance.AudioManager.Stop(m_boostAudioElem);
        }
    }
}
