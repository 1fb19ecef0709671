using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by category and name. Each category has a volume and a dimming
/// multiplier, and may sit under a parent category whose volume scales it too (the sound effect
/// categories sit under "soundfx").
/// </summary>
public class AudioManager : MonoBehaviour
{
	[Serializable]
	public class AudioElement
	{
		public string m_name;
		public AudioClip m_clip;
		public bool m_loop;
		public float m_volume = 1.0f;
	}

	[Serializable]
	public class AudioCategory
	{
		public string m_name;
		public string m_parent;
		public float m_volume = 1.0f;
		public AudioElement[] m_elements;

		[NonSerialized]
		public float m_dimming = 1.0f;
		[NonSerialized]
		public float m_dimmingFrom = 1.0f;
		[NonSerialized]
		public float m_dimmingTo = 1.0f;
		[NonSerialized]
		public float m_dimmingTime;
		[NonSerialized]
		public float m_dimmingDuration;
	}

	/// <summary>
	/// Handle of one sound: the source playing it and the entry it came from.
	/// </summary>
	public class AudioSourceElementMap
	{
		public AudioSource m_source;
		public AudioCategory m_category;
		public AudioElement m_element;
		public float m_volume = 1.0f;
		public bool m_paused;
	}

	public AudioCategory[] m_categories;

	/// <summary>
	/// Music multiplier used while a cutscene plays.
	/// </summary>
	public float m_dimmedVolume = 0.3f;

	private List<AudioSourceElementMap> m_sounds = new List<AudioSourceElementMap>();

	public float DimmedVolume
	{
		get { return m_dimmedVolume; }
	}

	public AudioSourceElementMap Play(string category, string name, Vector3 position)
	{
		return Play(category, name, position, null);
	}

	/// <summary>
	/// With a transform to follow, the position is an offset from it and the sound moves with it.
	/// </summary>
	public AudioSourceElementMap Play(string category, string name, Vector3 position, Transform follow)
	{
		AudioSourceElementMap map = null;
		return Play(category, name, position, follow, ref map);
	}

	/// <summary>
	/// While the handle's sound still plays, or is paused, it is kept and returned instead of starting another.
	/// An unknown category or name plays nothing and returns null.
	/// </summary>
	public AudioSourceElementMap Play(string category, string name, Vector3 position, Transform follow, ref AudioSourceElementMap map)
	{
		if (map != null && map.m_source != null && (map.m_source.isPlaying || map.m_paused))
		{
			return map;
		}

		AudioCategory audioCategory = FindCategory(category);
		AudioElement element = audioCategory == null ? null : Array.Find(audioCategory.m_elements, e => e.m_name == name);
		if (element == null)
		{
			Debug.LogWarning("No sound " + name + " in category " + category);
			return null;
		}

		if (map == null || map.m_source == null)
		{
			GameObject sourceObject = new GameObject("Sound " + category + "/" + name);
			map = new AudioSourceElementMap();
			map.m_source = sourceObject.AddComponent<AudioSource>();
			m_sounds.Add(map);
		}

		Transform sourceTransform = map.m_source.transform;
		sourceTransform.parent = follow != null ? follow : transform;
		sourceTransform.position = follow != null ? follow.position + position : position;

		map.m_category = audioCategory;
		map.m_element = element;
		map.m_volume = 1.0f;
		map.m_paused = false;
		map.m_source.clip = element.m_clip;
		map.m_source.loop = element.m_loop;
		ApplyVolume(map);
		map.m_source.Play();
		return map;
	}

	public void Stop(AudioSourceElementMap map)
	{
		if (map != null && map.m_source != null)
		{
			map.m_paused = false;
			map.m_source.Stop();
		}
	}

	/// <summary>
	/// Scales the sound by the given volume, on top of its entry's and category's volume.
	/// </summary>
	public void UpdateVolume(AudioSourceElementMap map, float volume)
	{
		if (map != null && map.m_source != null)
		{
			map.m_volume = volume;
			ApplyVolume(map);
		}
	}

	public void PauseAll()
	{
		foreach (AudioSourceElementMap map in m_sounds)
		{
			if (map.m_source != null && map.m_source.isPlaying)
			{
				map.m_source.Pause();
				map.m_paused = true;
			}
		}
	}

	public void UnpauseAll()
	{
		foreach (AudioSourceElementMap map in m_sounds)
		{
			if (map.m_paused && map.m_source != null)
			{
				map.m_source.UnPause();
			}
			map.m_paused = false;
		}
	}

	public void SetCategoryVolume(string category, float volume)
	{
		AudioCategory audioCategory = FindCategory(category);
		if (audioCategory != null)
		{
			audioCategory.m_volume = volume;
			ApplyVolumes();
		}
	}

	/// <summary>
	/// The volume the category was set to, times its current dimming when asked. Zero for an
	/// unknown category.
	/// </summary>
	public float GetCategoryVolume(string category, bool includeDimming)
	{
		AudioCategory audioCategory = FindCategory(category);
		if (audioCategory == null)
		{
			return 0.0f;
		}
		return audioCategory.m_volume * (includeDimming ? audioCategory.m_dimming : 1.0f);
	}

	/// <summary>
	/// Eases the category's dimming multiplier from where it is to the given one over the seconds.
	/// </summary>
	public void SetDimmingOverTime(string category, float multiplier, float seconds)
	{
		AudioCategory audioCategory = FindCategory(category);
		if (audioCategory == null)
		{
			return;
		}
		audioCategory.m_dimmingFrom = audioCategory.m_dimming;
		audioCategory.m_dimmingTo = multiplier;
		audioCategory.m_dimmingTime = 0.0f;
		audioCategory.m_dimmingDuration = seconds;
		if (seconds <= 0.0f)
		{
			audioCategory.m_dimming = multiplier;
			ApplyVolumes();
		}
	}

	void Update()
	{
		bool dimmingChanged = false;
		foreach (AudioCategory category in m_categories)
		{
			if (category.m_dimming != category.m_dimmingTo)
			{
				category.m_dimmingTime += Time.deltaTime;
				category.m_dimming = Mathf.Lerp(category.m_dimmingFrom, category.m_dimmingTo, category.m_dimmingTime / category.m_dimmingDuration);
				dimmingChanged = true;
			}
		}
		if (dimmingChanged)
		{
			ApplyVolumes();
		}

		// Finished sounds go; paused ones wait for UnpauseAll, and a follower's sound goes with it.
		for (int i = m_sounds.Count - 1; i >= 0; --i)
		{
			AudioSourceElementMap map = m_sounds[i];
			if (map.m_source == null)
			{
				m_sounds.RemoveAt(i);
			}
			else if (!map.m_paused && !map.m_source.isPlaying)
			{
				Destroy(map.m_source.gameObject);
				map.m_source = null;
				m_sounds.RemoveAt(i);
			}
		}
	}

	private AudioCategory FindCategory(string category)
	{
		return Array.Find(m_categories, c => c.m_name == category);
	}

	/// <summary>
	/// A category's volume and dimming, times those of its parents.
	/// </summary>
	private float CategoryVolume(AudioCategory category)
	{
		float volume = 1.0f;
		for (int depth = 0; category != null && depth < m_categories.Length; ++depth)
		{
			volume *= category.m_volume * category.m_dimming;
			category = string.IsNullOrEmpty(category.m_parent) ? null : FindCategory(category.m_parent);
		}
		return volume;
	}

	private void ApplyVolume(AudioSourceElementMap map)
	{
		map.m_source.volume = map.m_element.m_volume * map.m_volume * CategoryVolume(map.m_category);
	}

	private void ApplyVolumes()
	{
		foreach (AudioSourceElementMap map in m_sounds)
		{
			if (map.m_source != null)
			{
				ApplyVolume(map);
			}
		}
	}
}
