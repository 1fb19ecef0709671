using UnityEngine;

/// <summary>
/// Sums the active sine waves into a local-position offset from the position captured in Start. Any
/// other local move of this object is overwritten every frame.
/// </summary>
public class CameraShakeAnimation : MonoBehaviour {

    // Adjustable Sine Wave!
    [System.Serializable]
    public class AdjustableSinWave
    {
        public Vector3 axis;
        
        public float oscillationsPerSec;

        public float amplitude;

        public float damping;

        public float duration;

        public bool playOnAwake = false;

        private float time;

        private float magnitude;

        private Vector3 direction;

        private float radiansPerSec;

        private Vector3 val;

        public Vector3 Val { get { return val; } }

        public void Init()
        {
            direction = axis.normalized;
            // Setting the timer to duration leaves the wave idle until Reset is called, unless
            // playOnAwake is set.
            time = duration;
            // Converts cycles per second to radians per second. For example, 2 oscillations per
            // second give 4π, about 12.57 rad/s.
            radiansPerSec = oscillationsPerSec * Mathf.PI * 2f;

            if (playOnAwake)
            {
                Reset();
            }
        }

        public void Reset()
        {
            magnitude = amplitude;
            time = 0f;
        }

        public bool Update()
        {
            if (time < duration)
            {
                float dt = Time.deltaTime;

                // Run timer
                time += dt;

                // Reduce displacement
                float reduction = (dt * damping);
                // Magnitude falls linearly at damping units per second and stops at zero. With
                // amplitude 1 and damping 2 the shake fades out after 0.5 s, even if duration is
                // longer.
                magnitude = Mathf.Clamp(magnitude - reduction, 0f, amplitude);

                // Calculate shake displacement on the given axis
                float radians = time * radiansPerSec;
                float sinVal = Mathf.Sin(radians) * magnitude;
                val = direction * sinVal;
                return true;
            }
            // After expiry Val keeps its last offset, but the false return stops the caller from
            // adding it.
            return false;
        }
    }

    // Expose individually adjustable sinusoidal shakes on each axis.
    public AdjustableSinWave[] m_shakeAxes;
    private Transform m_myTransform;
    private Vector3 m_basePosition;

    private float m_scale = 1f;

    void Start()
    {
        // Cache the transform for efficiency
        m_myTransform = transform;

        // Set base position
        m_basePosition = m_myTransform.localPosition;

        foreach (AdjustableSinWave wave in m_shakeAxes)
        {
            wave.Init();
        }
    }

	// Update is called once per frame
	void Update()
    {
        Vector3 shakeVal = Vector3.zero;

        // Go through shake axes and apply shakes.
        foreach (AdjustableSinWave wave in m_shakeAxes)
        {
            if (wave.Update())
            {
                // If shaking on this axis is active, take shake value
                shakeVal += wave.Val;
            }
        }

        // Update transform
	    m_myTransform.localPosition = m_basePosition + shakeVal * m_scale;
	}

    public void OnTriggerShake()
    {
        // Default shake scale of 5.
        OnTriggerShake(5f);
    }

    public void OnTriggerShake(float scale)
    {
        // The scale multiplies the summed offset of every wave and stays in force until the next
        // trigger.
        m_scale = scale;

        // Go through shake axes and apply shakes.
        foreach (CameraShakeAnimation.AdjustableSinWave wave in m_shakeAxes)
        {
            // Reset sine wave
            wave.Reset();
        }
    }
}
