/*
 * Selects this object in the UI whenever it is enabled.
 */
using UnityEngine;

public class SelectOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        UICamera.selectedObject = gameObject;
    }

}
