using UnityEngine;

public class AimHandler : MonoBehaviour
{
	public Texture m_crosshairs;
	public Vector2 m_crossHairSize = new Vector2( 32, 32 );
	public float m_crossHairSpeed = 1000;
	
	public GameObject m_rightArm;
	
	public LightningBolt m_lightningEffect;

	private Vector2 m_crosshairPos;
	private bool m_enableCrossHair = false;
	
	private GameObject m_aimObject;
	private Vector3 m_crossHairWorldPos;

	private void Start()
	{
		// The lightning bolt targets this object, which follows the crosshair in world space.
		m_aimObject = new GameObject( "Aim Location" );
		m_aimObject.transform.position = transform.position;
		
		if( m_lightningEffect == null )
		{
			return;
		}
		m_lightningEffect.target = m_aimObject.transform;
	}

	private void Update()
	{
		if( m_enableCrossHair == false )
		{
			return;
		}
		
		// Get movement of the crosshair since last frame
		float speedInFrame = m_crossHairSpeed * Time.deltaTime;

		// With a speed of 1000, a full axis deflection moves the crosshair 1000 pixels per second
		// at any frame rate.
		var translationX = Input.GetAxis( "Aim Horizontal" ) * speedInFrame;
		var translationY = Input.GetAxis( "Aim Vertical" ) * speedInFrame;
		m_crosshairPos.x += translationX;
		m_crosshairPos.y += translationY;
		
		//Make sure the crosshair stays within boundaries
		if( m_crosshairPos.x < 0 )
		{
			m_crosshairPos.x = 0;
		} 
		else if( m_crosshairPos.x > Screen.width )
		{
			m_crosshairPos.x = Screen.width;
		}
		
		if( m_crosshairPos.y < 0 )
		{
			m_crosshairPos.y = 0;
		} 
		else if( m_crosshairPos.y > Screen.height )
		{
			m_crosshairPos.y = Screen.height;
		}
		
		// Camera.current is unset outside rendering, so the main camera places the crosshair;
		// without one the world position keeps its last value.
		if( Camera.main == null )
		{
			return;
		}
		
		// The crosshair is kept in GUI coordinates with the origin at the top left, so y is
		// flipped. The depth of minus the camera z puts the point on the z = 0 plane for a camera
		// facing +z.
		m_crossHairWorldPos = Camera.main.ScreenToWorldPoint( new Vector3( m_crosshairPos.x, Screen.height - m_crosshairPos.y, -Camera.main.transform.position.z) );
		m_aimObject.transform.position = m_crossHairWorldPos;
	}
	
	/// <summary>
	/// This runs after animation, so the arm pose set here wins.
	/// </summary>
	private void LateUpdate()
	{
		if( m_rightArm == null || (m_enableCrossHair == false) )
		{
			return;
		}
		
		// Vector3.Angle gives 0 to 180 degrees with no sign, so an aim below the arm takes it
		// negative.
		Vector3 aimDirection = m_crossHairWorldPos - m_rightArm.transform.position;
		float zRotation = Vector3.Angle( Vector3.right, aimDirection ) * Mathf.Sign( aimDirection.y );
		
		// Resetting first makes the rotation absolute rather than added to the previous frame.
		m_rightArm.transform.rotation = Quaternion.identity;
		m_rightArm.transform.Rotate( 0, 0, zRotation );
	}
	
	private void OnGUI()
	{
		if( m_enableCrossHair == false )
		{
			return;
		}
		
		// The texture is centred on the crosshair position.
		Vector2 offset = m_crossHairSize / 2.0f;
		Rect position = new Rect( m_crosshairPos.x - offset.x, m_crosshairPos.y - offset.y, m_crossHairSize.x, m_crossHairSize.y );
		
		GUI.DrawTexture( position, m_crosshairs );
	}
	
	public void SetCrossHairPosition( Vector2 crossHairPosition )
	{
		m_crosshairPos = crossHairPosition;
	}

	private void OnFire()
	{
		// Firing shows the crosshair and melee hides it.
		m_enableCrossHair = true;
	}
	
	private void OnMelee()
	{
		m_enableCrossHair = false;
	}
}
