using UnityEngine;

public class CutsceneController : MonoBehaviour
{
}
