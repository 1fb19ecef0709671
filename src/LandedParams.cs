/*
 * Carries the landing object and its impact force to landing handlers.
 */
using UnityEngine;

public class LandedParams
{
	public GameObject gameObject;
	
	public float impactForce;
}
