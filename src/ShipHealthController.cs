using UnityEngine;

/// <summary>
/// Handles showing hull damage in game. Fun fact: 'Ship' = 'Hull' :)
/// 0 = 1hit, 6 = max health
/// </summary>
public class ShipHealthController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_healthStatus;

    void Awake()
    {
        // All health graphics start hidden until the first UpdateShipHealth.
        DisableAllStatus();
    }

    /// <summary>
    /// Update the graphic displayed with the current health
    /// </summary>
    /// <param name="currentHealth"></param>
    public void UpdateShipHealth(int currentHealth)
    {
        DisableAllStatus();

        // Health is 1-based: health 3 shows element 2. Zero, negative, or above the array length
        // shows nothing.
        if (currentHealth < 1 || currentHealth > m_healthStatus.Length)
            return;

        NGUITools.SetActive(m_healthStatus[currentHealth - 1], true);
    }

    /// <summary>
    /// Turn off all the graphics
    /// </summary>
    private void DisableAllStatus()
    {
        foreach (GameObject status in m_healthStatus)
        {
            NGUITools.SetActive(status, false);
        }
    }
}
