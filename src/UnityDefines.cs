using UnityEngine;

//Add any define-specific logic here.  This is to keep the code compiled in when needed for testing, but disable it for in-game use.
public class UnityDefines
{
	// Internal variables.
	static bool s_isShield;
	static bool s_isAndroid;
	static bool s_isAndroidTV;
	static bool s_isiOS;
	static bool s_useTegraFeatures;
	static bool s_isTegraChipset;
	static bool s_isPC;
	static bool s_hasJoystick;
	static bool s_isTouch;
	static bool s_cached;

	static bool s_isAmazon = false;

	// Public API here (cached).
	public static bool IsShield { get { CheckCached(); return s_isShield && s_isAndroid; } }
	public static bool IsAmazonController { get { CheckCached(); return s_isAmazon; } }
	public static bool UseShieldFeatures { get { CheckCached(); return s_useTegraFeatures; }}
	public static bool IsTegra4Chipset { get { CheckCached(); return s_isTegraChipset; } }
	public static bool IsAndroid { get { CheckCached(); return s_isAndroid; } }
	public static bool IsAndroidTV { get { CheckCached(); return s_isAndroidTV; } }
	public static bool IsIOS { get { CheckCached(); return s_isiOS; } }
	public static bool IsPC { get { CheckCached(); return s_isPC; } }
	/// <summary>
	/// The setter ignores its value and only ever turns touch on; a joystick still forces this to
	/// false.
	/// </summary>
	public static bool IsTouch { get { CheckCached(); return !HasJoystick && (s_isTouch || s_windowsTouch); } set { s_windowsTouch = true; } }
	public static bool HasJoystick { get { CheckCached(); return s_hasJoystick; } }
	static bool s_windowsTouch;

	//Function to do all setting up stuff.
	static void CheckCached()
	{
		// Runs on every property read, outside the cache. Once set, s_hasJoystick never returns to
		// false.
		string[] joystickNames = Input.GetJoystickNames();
		if(joystickNames.Length > 0) { s_hasJoystick = true;}

		if(!s_cached)
		{
			s_isTouch = false;
			s_isShield = false;
			s_isTegraChipset = false;
			// Copies false, so UseShieldFeatures stays false and QualityOverrides selects the
			// Stock preset.
			s_useTegraFeatures = s_isTegraChipset;

			//TV check, only where the Android bridge is
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaClass context = new AndroidJavaClass("android.content.Context");			
				AndroidJavaObject uiModeServiceObject = context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
				AndroidJavaObject uiModeManager = activity.Call<AndroidJavaObject>("getSystemService", uiModeServiceObject);
				int currentModeType = uiModeManager.Call<int>("getCurrentModeType");

				AndroidJavaClass configurationClass = new AndroidJavaClass("android.content.res.Configuration");
				int uiModeTypeTelevision = configurationClass.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

				s_isAndroidTV = uiModeTypeTelevision == currentModeType;
			}

			// Uses only the joystick names seen on the first call; controllers connected later do
			// not change the result.
			foreach (string joystickName in joystickNames) 
			{
				if (joystickName.Contains ("NVIDIA Corporation NVIDIA Controller") || joystickName.Contains("Broadcom Bluetooth HID"))
				{
					s_isShield = true;
					break;
				}
			}

			// Touch is set on Android and iOS, whatever was detected above; IsTouch can still be
			// false when a joystick is present. Every other platform counts as a PC.
			s_isAndroid = Application.platform == RuntimePlatform.Android;
			s_isiOS = Application.platform == RuntimePlatform.IPhonePlayer;
			s_isPC = !s_isAndroid && !s_isiOS;
			s_isTouch = s_isAndroid || s_isiOS;

			s_cached = true;
		}
	}
}
