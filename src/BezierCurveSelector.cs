/*
 * Picks one serialized curve uniformly at random, so the array must not be empty.
 */
using UnityEngine;

public class BezierCurveSelector : MonoBehaviour 
{
	public BezierCurveManager GetRandomCurve()
	{
		return m_curves[Random.Range(0, m_curves.Length)];	
	}
	
	[SerializeField]
	BezierCurveManager[] m_curves; 
}
