/*
 * Holds the checkpoint the object respawns at. Start creates one at the object's own position and
 * sends itself OnCheckPointEntered, the same message checkpoints send, so ActiveCheckpoint is null
 * until Start runs.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
	private Checkpoint m_activeCheckpoint;
	
	public Checkpoint ActiveCheckpoint
	{
		get { return m_activeCheckpoint; }
	}
	
	void Start()
	{
		// Generate a start checkpoint
		GameObject startCheckpointGameObj = new GameObject("CheckPoint-Start");
		startCheckpointGameObj.transform.position = gameObject.transform.position;
		Checkpoint startCheckpoint = startCheckpointGameObj.AddComponent<Checkpoint>();
		startCheckpoint.m_spawnPoint = startCheckpointGameObj.transform;
		SendMessage("OnCheckPointEntered", startCheckpoint); 
	}
	
    public void MoveObjectToCheckpoint()
	{
		gameObject.transform.position = m_activeCheckpoint.m_spawnPoint.position;
	}
	
    private void OnCheckPointEntered(Checkpoint checkpoint)
	{
		m_activeCheckpoint = checkpoint;
	}
}
