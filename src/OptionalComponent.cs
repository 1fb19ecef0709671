/*
 * At Start, removes its GameObject when any enabled flag matches the platform: Shield features, no
 * touch, or a joystick. destroyToRemove chooses destruction over deactivation, and Shield removal
 * is on by default.
 */
using UnityEngine;

public class OptionalComponent : MonoBehaviour
{
    public bool removeOnNonTouch = false;
    public bool removeIfJoystick = false;
    public bool destroyToRemove = false;
    public bool removeOnShield = true;
    void Start()
    {
        bool disable = false;
        disable |= removeOnShield && UnityDefines.UseShieldFeatures; 
		disable |= removeOnNonTouch && !UnityDefines.IsTouch; 
		disable |= removeIfJoystick && UnityDefines.HasJoystick; 
		
        if (disable)
        {
            if (destroyToRemove)
                Destroy(gameObject);
            else
                gameObject.SetActive(false);
        }
    }
}
