using UnityEngine;

#region PlayerStatus

[AddComponentMenu("Player/Player Status")]
public class PlayerStatus : MonoBehaviour
{
	#region Start
	/// <summary>
	/// Start is called on the frame when a script is enabled just before 
	/// any of the Update methods is called the first time.
	/// </summary>
	void Start()
	{
		
	}
	#endregion
	
	public void Revive()
	{
		
	}
}

#endregion
