/*
 * Pauses the game on start and draws a Resume button that destroys this menu and resumes play.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	void Start()
	{
		GameManager.Instance.Pause();
	}

	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(Screen.width/2f - 150, 0, 250, Screen.height));
		bool pressed = GUILayout.Button("Resume", GUILayout.Height(100));
		GUILayout.EndArea();

		if (pressed)
		{
			Destroy(gameObject);
			GameManager.Instance.Resume();
		}
	}
}
