using UnityEngine;

/// <summary>
/// A curve that BezierCurveSelector picks from; it holds no data of its own here.
/// </summary>
public class BezierCurveManager : MonoBehaviour
{
}
