using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public class AudioSourceElementMap
	{
	}

	public float DimmedVolume { get { return 0.0f; } }

	public AudioSourceElementMap Play(string category, string name, Vector3 position) { return null; }
	public AudioSourceElementMap Play(string category, string name, Vector3 position, Transform follow) { return null; }
	public AudioSourceElementMap Play(string category, string name, Vector3 position, Transform follow, ref AudioSourceElementMap map) { return null; }
	public void Stop(AudioSourceElementMap map) { }
	public void UpdateVolume(AudioSourceElementMap map, float volume) { }
	public void PauseAll() { }
	public void UnpauseAll() { }
	public void SetCategoryVolume(string category, float volume) { }
	public float GetCategoryVolume(string category, bool includeDimming) { return 0.0f; }
	public void SetDimmingOverTime(string category, float multiplier, float seconds) { }
}
