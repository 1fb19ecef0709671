using UnityEngine;

public class BackButtonManager : MonoBehaviour
{
	public GameObject CurentBackButton { set { } }
	public GameObject CurrentCancelButton { set { } }
}
