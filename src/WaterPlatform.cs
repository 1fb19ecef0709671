/*
 * Sends Kill with water damage to a lander when walking is off or the size of the impact reaches
 * the break-through force.
 */
using UnityEngine;

public class WaterPlatform : MonoBehaviour
{
	public bool m_canBeWalkedOn = true;
	
	private void ObjectHasLanded( LandedParams param )
	{
		if( (m_canBeWalkedOn == false) ||
		    (Mathf.Abs( param.impactForce ) >= GameManager.Instance.m_waterBreakThroughForce) )
		{
			param.gameObject.SendMessage( "Kill", DamageInfo.DamageType.Water, SendMessageOptions.DontRequireReceiver );
		}
	}
}
