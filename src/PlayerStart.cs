/*
 * On Awake, spawns the chosen player type and character at this object's position, turns on the
 * GUI camera and saves the scene name as the last level played.
 */
using UnityEngine;


[AddComponentMenu("Player/Player Start")]
public class PlayerStart : MonoBehaviour
{
    public GameManager.PlayerType m_playerType;
    public GameManager.PlayerCharacterType m_characterType;
    
    private void Awake()
    {
        GameManager.Instance.CreatePlayer(transform.position, m_playerType, m_characterType);
		GameManager.Instance.TurnGUICamOn();
	
		// Store last level played!
		PlayerProfile.SetValue("LevelLastPlayed", Application.loadedLevelName);
    }
}
