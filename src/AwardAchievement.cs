/*
 * Awards the named achievement at full progress once, when this object starts.
 */
using UnityEngine;

public class AwardAchievement : MonoBehaviour 
{
	public string m_achievementName;

	void Start () {
		AchievementController.Instance.SetAchievement (m_achievementName);
	}
}
