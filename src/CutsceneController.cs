using UnityEngine;

/// <summary>
/// Plays a cutscene's sequences and holds the game in the cutscene state until they have run to
/// their end, or until a skip switches this object off.
/// </summary>
public class CutsceneController : MonoBehaviour
{
	public USSequencer[] m_sequences;
	public GameObject[] m_objectsToDisable;
	public float m_skipTime;
	public GameObject m_fadeCamera;
	public bool m_endLevel;

	private bool m_running = false;

	void Start()
	{
		foreach (USSequencer sequence in m_sequences)
		{
			sequence.Play();
		}

		GameManager.Instance.BeginCutscene(this, m_sequences, m_objectsToDisable, m_skipTime, m_fadeCamera, m_endLevel);
		m_running = true;
	}

	void Update()
	{
		if (!m_running)
		{
			return;
		}

		// Checked by running time rather than IsPlaying, so sequences held by a pause don't count as
		// finished.
		foreach (USSequencer sequence in m_sequences)
		{
			if (sequence.RunningTime < sequence.Duration)
			{
				return;
			}
		}

		EndCutscene();
	}

	/// <summary>
	/// A skip switches the controller off; that ends the cutscene too.
	/// </summary>
	void OnDisable()
	{
		if (m_running)
		{
			EndCutscene();
		}
	}

	private void EndCutscene()
	{
		m_running = false;
		GameManager.Instance.EndCutscene();
	}
}
