/*
 * Declares an AudioManager subclass that adds only an empty constructor.
 */
using UnityEngine;

public class PlayerAudioManager : AudioManager
{
    public PlayerAudioManager()
    {
          
    }
}
