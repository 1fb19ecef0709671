using UnityEngine;

/// <summary>
/// Player controlled ray gun for destroying specific hazards
/// in the game.
/// </summary>
public class ZapperGun : MonoBehaviour
{
    /// <summary>
    /// Must be assigned. The private OnFire and OnEndFire are reached by name as Unity messages.
    /// </summary>
    public GameObject m_zapperEffect;

    /// <summary>
    /// Hide effect at start.
    /// </summary>
    void Start()
    {
        m_zapperEffect.SetActive(false);
    }

	void Update()
    {
	    
	}

    /// <summary>
    /// Zapper gun FX
    /// </summary>
    void OnFire()
    {
        m_zapperEffect.SetActive(true);
    }

    /// <summary>
    /// Hide FX!
    /// </summary>
    void OnEndFire()
    {
        m_zapperEffect.SetActive(false);
    }
}
