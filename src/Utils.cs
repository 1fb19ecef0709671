/*
 * Component holding one private flag, initially false, with no behavior.
 */
using UnityEngine;

public class Utils : MonoBehaviour
{
    bool bGamepadTextInputDismissed = false;
}
