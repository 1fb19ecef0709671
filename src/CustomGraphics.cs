/*
 * When UnityDefines.UseShieldFeatures is false, destroys every instance of the listed effect
 * components that Resources.FindObjectsOfTypeAll finds, inactive ones included. When it is true,
 * nothing changes.
 */
using UnityEngine;

public class CustomGraphics
{
	private static System.Type[] m_typesToDisable = new System.Type[]
	{
		typeof(FastBloom), 
		typeof(Bloom), 
		typeof(DepthOfField34),
		typeof(BloomAndLensFlares),
		typeof(DepthOfFieldScatter)
	};
	
	public static void CheckGraphicsFeatures()
	{
		bool use = UnityDefines.UseShieldFeatures;
		
		foreach(System.Type t in m_typesToDisable)
		{
			MonoBehaviour[] allBehaviours = Resources.FindObjectsOfTypeAll(t) as MonoBehaviour[];
			
			foreach(MonoBehaviour b in allBehaviours)
			{
				if(!use)
				{
					GameObject.Destroy(b);
				}
			}
		}
	}
}
