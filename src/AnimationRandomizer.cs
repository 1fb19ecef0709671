using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted clip picker. Arrays are keyed by reference, so a copy with the same contents counts as
/// a different key.
/// </summary>
public class AnimationRandomizer
{
	private Dictionary<AnimSelectInfo[], List<AnimationClip>> m_animationArrays = new Dictionary<AnimSelectInfo[], List<AnimationClip>>();
	
	public void AddRandomArray(AnimSelectInfo[] src)
	{
		List<AnimationClip> clips;
		
		if(m_animationArrays.ContainsKey(src)) {
			// Array already added, get its clip list
			clips = m_animationArrays[src];
		} else {
			// Create new clip list
			clips = new List<AnimationClip>();
			m_animationArrays.Add(src, clips);
		}
		
		// Add clips each time according to weighting, into provided clip list
		foreach (AnimSelectInfo info in src) {
			for (int i = 0; i < info.m_weight; ++ i) {
				clips.Add (info.m_animClip);
			} 
		}
	}
	
	public AnimationClip WeightRandomize(AnimSelectInfo[] src)
	{
		// Does this array even exist?
		if(!m_animationArrays.ContainsKey(src)) {
			// The array hasn't been added, return null
			return null; 
		}
		
		// Array exists, grab the clip list and return a random clip
		List<AnimationClip> clips = m_animationArrays[src];
		
		// Return null if clip list is empty
		if(clips.Count == 0) {
			return null;
		}

		// Return random clip
		int randomIndex = Random.Range(0, clips.Count);
		return clips[randomIndex];
	}
}
