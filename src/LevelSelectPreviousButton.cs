/*
 * On click, moves the level selected on levelSelectPanel's FullScreenSelector back by one.
 */
using UnityEngine;

public class LevelSelectPreviousButton : MonoBehaviour {
	public GameObject levelSelectPanel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick()
	{
		
		// The as cast yields null if the panel lacks a FullScreenSelector.
		FullScreenSelector selector = levelSelectPanel.GetComponent(typeof(FullScreenSelector)) as FullScreenSelector;
		selector.CurrentLevelSelected--;
		
	}
	
}
