/*
 * Lists weapon kinds. None is the first value, so it is the enum's default.
 */
using UnityEngine;

#region Player Util

public class PlayerUtil
{
    public enum Weapon
    {
        None,
        Broom,
        FlySwatter,
        Zapper,
        Gas
    }

    

}
#endregion
