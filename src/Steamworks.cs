using UnityEngine;

/// <summary>
/// Holds status fields and an enabled flag, and does nothing with them.
/// </summary>
public class Steamworks : MonoBehaviour
{
    private static Steamworks activeInstance;
    string status;
	string achievementStatus;
	public bool Enabled;
}
