/*
 * Resumes the game through the GameManager when this object is clicked.
 */
using UnityEngine;

public class UIPauseMenuResume : MonoBehaviour 
{
	void OnClick()
	{
		GameManager.Instance.Resume();
	}
}
