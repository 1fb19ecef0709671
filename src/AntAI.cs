using UnityEngine;

public class AntAI : MonoBehaviour
{
	public PatrolRoute m_patrolRoute;
}
