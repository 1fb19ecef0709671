using UnityEngine;

public class PlayerPlatformerController : MonoBehaviour
{
}
