/*
 * Behaviour whose only effect is making its GameObject carry an AudioSource and an AudioListener.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds these when the component is attached and blocks their removal.
/// </summary>
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AudioListener))]
public class VideoTest : MonoBehaviour
{
    void Start()
    {
    }
}
