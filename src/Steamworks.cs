using UnityEngine;

/// <summary>
/// Holds status fields and an enabled flag; no behaviour shown.
/// </summary>
public class Steamworks : MonoBehaviour
{
    private static Steamworks activeInstance;
    string status;
	string achievementStatus;
	public bool Enabled;
}
