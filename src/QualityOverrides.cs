/*
 * Switches to the quality level named "Tegra" when Shield features are used, else "Stock"; no
 * match changes nothing.
 */
using UnityEngine;

public class QualityOverrides : MonoBehaviour {
	
	void Start () {
	
		int currentQuality = 0;

		string presetName = (UnityDefines.UseShieldFeatures) ? "Tegra" : "Stock";

		foreach(string name in QualitySettings.names) 
		{
			if(name == presetName)
			{
				QualitySettings.SetQualityLevel(currentQuality);
				break;
			}

			currentQuality++;
		}
	}
}
