using UnityEngine;

public class FullScreenSelector : MonoBehaviour
{
	public int CurrentLevelSelected { get; set; }
}
