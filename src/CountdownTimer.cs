using UnityEngine;

/// <summary>
/// Simple countdown timer with run method which returns
/// true on the frame that the timer expires.
/// </summary>
public class CountdownTimer
{
	private float m_timer;

	public CountdownTimer()
    {
		// Starts at zero, i.e. expired, until Init supplies a time.
		Init(0f);
	}

	public CountdownTimer(float time)
    {
		Init(time);
	}

	public void Init(float time)
    {
		m_timer = time;
	}

	public bool IsExpired()
    {
		return (m_timer <= 0f);
	}
	
	/// <summary>
	/// Runs the timer. 
    /// Note: Only returns true on the frame timer expires.
	/// </summary>
	/// <returns><c>true</c> when timer expires.</returns>
	public bool Run()
    {
		// A zero or negative timer does nothing, so true is returned once per Init.
		if (m_timer > 0f)
        {
			m_timer -= Time.deltaTime;
			if (m_timer <= 0f)
            {
				// Expired! Clamp to zero
				m_timer = 0f;
				// Reports the expiry frame only; later calls return false because the timer is now
				// zero.
				return true;
			}
		}
		return false;
	}
}
