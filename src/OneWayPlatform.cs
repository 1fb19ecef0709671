using UnityEngine;

/// <summary>
/// Marks the object as a one way platform.
/// </summary>
[AddComponentMenu("Platforms/One Way Platform")]
public class OneWayPlatform : MonoBehaviour
{
}
