using UnityEngine;

/// <summary>
/// Save invert flight controls settings
/// </summary>
public class SettingsInvertFlightControls : MonoBehaviour
{
    void OnActivate(bool activate)
    {
        // The NGUI toggle state is written straight to GameManager on every change.
        GameManager.Instance.UseInvertedControlsForFlight = activate;
    }
}
