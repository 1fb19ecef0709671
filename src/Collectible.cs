using System;
using UnityEngine;

public class Collectible : MonoBehaviour
{
	public enum Type
	{
		FlyEgg,
		Biomass
	}
	
	public Type m_type;
	public GameObject m_applyCollectionHandler;
	public int m_amount = 1;
	
	// Using ontrigger to simplify setup.
	// Could add Richcollision script, or DamageBase into a Collisions.cs class but
	// requires all collectible objects to be the same layer (or create a further layer filter)
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag != "Player")
			return;
		
		// A handler, when set, takes over the whole collection, including destroying this object;
		// otherwise it is applied here.
		if(m_applyCollectionHandler == null)
		{
			ApplyCollection();
		}
		else
		{
			// Without DontRequireReceiver, Unity logs an error if the handler has no OnCollection.
			m_applyCollectionHandler.SendMessage("OnCollection", this);
		}
	}
	
	private void ApplyCollection()
	{
		switch(m_type)
		{
		case Type.FlyEgg:
			GameManager.Instance.AddFlyEggs(m_amount);
			GameManager.Instance.AudioManager.Play("Collect", "Fly Egg", gameObject.transform.position, null);
			break;
		case Type.Biomass:
			GameManager.Instance.AdjustBiomass(m_amount);
			GameManager.Instance.AudioManager.Play("Collect", "Biomass", gameObject.transform.position, null);
			break;
		}
		
		Destroy(gameObject);
	}
}
