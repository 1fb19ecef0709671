/*
 * Quits the application when this UI object receives a click.
 */
using UnityEngine;

public class UIPauseMenuQuit : MonoBehaviour 
{
	void OnClick()
	{
		Application.Quit();
	}
}
