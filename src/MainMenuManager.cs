/*
 * At start, sets up directional navigation between the main menu buttons, routing through the
 * achievements button only when its object is active.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {
	
	public UIButtonKeys m_playButton;
	public UIButtonKeys m_extrasButton;
	public UIButtonKeys m_switchPlayerButton;
	public UIButtonKeys m_achievementsButton;
	// Use this for initialization
	void Start () {
		
		
		
		
		// activeSelf reads the button's own active flag and ignores its parents' state.
		if(m_achievementsButton.gameObject.activeSelf)
		{
			m_playButton.selectOnUp = m_achievementsButton;
			m_extrasButton.selectOnDown = m_achievementsButton;
			
			m_switchPlayerButton.selectOnRight = m_achievementsButton;
			m_switchPlayerButton.selectOnLeft = m_achievementsButton;
		}
		else
		{
			// Without achievements, play and extras point at each other, and switch player leads
			// to extras both ways.
			m_playButton.selectOnUp = m_extrasButton;
			m_extrasButton.selectOnDown = m_playButton;
			
			m_switchPlayerButton.selectOnRight = m_extrasButton;
			m_switchPlayerButton.selectOnLeft = m_extrasButton;
		}
		
		
	}
	
}
