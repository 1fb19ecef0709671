using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Sequential layout with Pack = 1 fixes the field order as four ints, 16 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class tTouchData
{
	public int m_x;
	public int m_y;
	public int m_ID;
	public int m_Time;
}

/// <summary>
/// Reports no touches: nothing is pressed, every position is zero and every finger ID -1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class WindowsMultitouch : MonoBehaviour
{
	public string m_windowName	  = "FlyHunter";
	public int m_maxNumTouches = 2;

	// Touch information accessors
	public int MaxNumTouches
	{
		get { return m_maxNumTouches; }
	}

	public int NumTouches
	{
		get	{ return 0; }
	}

	public bool IsJustPressed(int touchId)
	{
        return false;
	}

	public bool IsDown(int touchId)
	{
        return false;
	}

	public Vector2 GetTouchPosition(int touchId)
	{
		return Vector2.zero;
	}

	public int GetTouchFingerID(int touchId)
	{
		return -1;
	}

	public bool IsReleased(int fingerId)
	{
        return false;
	}
}
