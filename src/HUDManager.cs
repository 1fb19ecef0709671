/*
 * Switches the NGUI heads-up display between platformer, chase, ship and hidden layouts, and
 * updates the fly boss health meter and the fly distance label. SetHUDState and EnableHUD both
 * hide every object group first and then show only the group for one state, so no group stays on
 * from an earlier state. The chosen state is remembered, which lets EnableHUD hide the whole HUD
 * and later restore the same layout. Boss health is stored as a target value, and Update eases the
 * slider toward it each frame.
 */
using UnityEngine;

public class HUDManager : MonoBehaviour {

	public enum HUDState {
		None,
		Platformer,
		Chase,
		Ship,
	}

	public GameObject m_camera;
	public GameObject m_cutsceneSkipCamera;
	public GameObject[] m_chaseHUDObjects;
	public GameObject[] m_platformerHUDObjects;
	public GameObject[] m_shipHUDObjects;
	public GameObject m_BiomassHUD;

	public GameObject m_FlyWhackBG;
	public GameObject m_FlyWhackLabel;
	public GameObject m_skipCutsceneButton;
	
	/// <summary>
	/// The root of the UI panel
	/// </summary>
	public UIPanel m_rootPanel;

	public UILabel m_flyBossHealthUILabel;
	public UISlider m_flyBossHealthMeter;
	public UILabel m_collectibleUnlockLabel;
	public UILabel m_flyDistanceLabel;
	
	HUDState m_currentState;

	Vector3 m_flyDistanceScale = new Vector3(50, 50, 1);
	Color m_distanceDefaultColor = new Color(0.13671875f, 0.87109375f, 0.203125f);
	private ZapperMeterController m_zapperMeterController;
	/// <summary>
	/// Slider target written by UpdateFlyBossHealth and read by Update; it starts at 1.
	/// </summary>
	private float m_wantedHealthBarValue = 1f;
		
	public HUDState HudState {
		get
		{
			return m_currentState;
		}
	}


	void Awake()
	{
		m_zapperMeterController = GetComponent<ZapperMeterController>();
	}

	// Update is called once per frame
	void Update () {
		// Each frame the slider covers a 2*deltaTime fraction of the remaining gap. At 50 fps that
		// is 4% per frame, so the bar eases toward the target instead of jumping.
		m_flyBossHealthMeter.sliderValue = Mathf.Lerp(m_flyBossHealthMeter.sliderValue, m_wantedHealthBarValue, 2f * Time.deltaTime);
	}

	public void UpdateFlyBossHealth(int currentHealth, int maxHealth)
	{
		// The meter shows health lost, not health left: 30 of 100 health gives 1 - 0.3 = 0.7.
		m_wantedHealthBarValue = 1f - (float)currentHealth / maxHealth;
	}

	public void UpdateFlyDistance(int currentDistance)
	{
		m_flyDistanceLabel.text = currentDistance.ToString();
		
		if (currentDistance < 10)
		{
			// Below 10, the label grows by 1.05 for each unit closer. For example, distance 4
			// gives x and y of 50 + 6 * 1.05 = 56.3.
			Vector3 growSize = new Vector3(m_flyDistanceScale.x + (10 - currentDistance) * 1.05f,m_flyDistanceScale.y + (10 - currentDistance) * 1.05f, m_flyDistanceScale.z);
			m_flyDistanceLabel.gameObject.transform.localScale = growSize;
		}
		else
		{
			m_flyDistanceLabel.gameObject.transform.localScale = m_flyDistanceScale;
		}
		
		// Colour bands are under 100 for the default colour, 100 to 124 for yellow, and 125 and
		// above for red. A tween starts only when the label's colour differs from its band's
		// colour.
		if (currentDistance < 100)
		{
			if (m_flyDistanceLabel.color != m_distanceDefaultColor)
			{
				TweenColor.Begin(m_flyDistanceLabel.gameObject, 0.25f, m_distanceDefaultColor);
			}
		}
		else if (currentDistance > 99 && currentDistance < 125)
		{
			if (m_flyDistanceLabel.color != Color.yellow)
			{
				TweenColor.Begin(m_flyDistanceLabel.gameObject, 0.25f, Color.yellow);
			}
		}
		else if (currentDistance > 124)
		{
			if (m_flyDistanceLabel.color != Color.red)
			{
				TweenColor.Begin(m_flyDistanceLabel.gameObject, 0.25f, Color.red);
			}
		}
	}

	public void SetHUDState(HUDState state)
	{
		EnableChaseHUD(false);
		EnablePlatformerHUD(false);
		EnableObjectList(m_shipHUDObjects, false);
		// The camera is switched back on here so that only the None case leaves it off.
		m_camera.SetActive(true);

		switch (state)
		{
		case HUDState.None:
			m_camera.SetActive(false);
			break;

		case HUDState.Platformer:
			EnablePlatformerHUD(true);
			break;

		case HUDState.Chase:
			EnableChaseHUD(true);
			break;

		case HUDState.Ship:
			EnableObjectList(m_shipHUDObjects, true);
			break;
		}
		
		m_currentState = state;
	}

	public void EnableHUD(bool enable)
	{
		EnableChaseHUD(false);
		EnablePlatformerHUD(false);
		EnableObjectList(m_shipHUDObjects, false);
		// Disabling returns with every group hidden, and m_currentState is left unchanged so a
		// later enable restores the same layout.
		m_camera.SetActive(enable);

		if (enable == false)
		{
			return;
		}
		
		// None has no case here, so enabling in that state shows the camera with no groups.
		switch (m_currentState)
		{
			case HUDState.Chase:
				EnableChaseHUD(true);
				break;
			
			case HUDState.Platformer:
				EnablePlatformerHUD(true);
				break;
			
			case HUDState.Ship:
				EnableObjectList(m_shipHUDObjects, true);
				break;
		}
	}

	private void EnableObjectList(GameObject[] objList, bool enable)
	{
		foreach (var obj in objList)
		{
			NGUITools.SetActive(obj, enable);
		}
	}

	private void EnableChaseHUD(bool enable)
	{	
		EnableObjectList(m_chaseHUDObjects, enable);
	}
	
	private void EnablePlatformerHUD(bool enable)
	{
		if (enable)
		{
			// Initialize runs only when enabling, and before the platformer objects are shown.
			m_zapperMeterController.Initialize();
		}

		EnableObjectList(m_platformerHUDObjects, enable);
		
		var currChar = GameManager.Instance.CurrentCharacterType;
		// Only Ara gets the biomass display, and only with the platformer HUD.
		if (currChar == GameManager.PlayerCharacterType.Ara)
		{
			NGUITools.SetActive(m_BiomassHUD, enable);
		}
		else
		{
			NGUITools.SetActive(m_BiomassHUD, false);
		}
	}
	
	public void FlyChaseWhack(bool enable)
	{
		m_FlyWhackBG.SetActive(enable);
		m_FlyWhackLabel.SetActive(enable);
	}
	
	public void DisplayCutsceneSkip(bool enable)
	{
		NGUITools.SetActive(m_skipCutsceneButton, enable);
	}
	
}
