/*
 * Exposes a static Path string that only this class can set.
 */
using UnityEngine;

public class User : MonoBehaviour
{
    public static string Path { get; private set; }
}
