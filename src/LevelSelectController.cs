/*
 * Draws one centered button per scene name, stacked downward; clicking a button loads that scene.
 */
using UnityEngine;

public class LevelSelectController : MonoBehaviour
{
	public string[] scenes;
	public float topPadding = 20;
	public float buttonWidth = 200;
	public float buttonHeight = 50;
	public float buttonSpacing = 40;

	void OnGUI()
	{
		for (int i = 0; i < scenes.Length; ++i)
		{
			// Button i's top edge is i * (spacing + height) + padding; for example, i = 2 gives 2
			// * 90 + 20 = 200.
			if (GUI.Button(
				new Rect(Screen.width/2 - buttonWidth/2, 
				i * (buttonSpacing + buttonHeight) + topPadding, 
				buttonWidth, 
				buttonHeight), scenes[i]))
			{
				GameManager.Instance.LoadLevel(scenes[i]);
			}
		}
	}
}
