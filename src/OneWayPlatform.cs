using UnityEngine;

/// <summary>
/// This class has no members, so it only marks the object as a one way platform.
/// </summary>
[AddComponentMenu("Platforms/One Way Platform")]
public class OneWayPlatform : MonoBehaviour
{
}
