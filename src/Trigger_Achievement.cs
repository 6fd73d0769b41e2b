/*
 * When triggered, advances the achievement named m_name by m_amount if an achievements manager
 * exists.
 */
using UnityEngine;

public class Trigger_Achievement : MonoBehaviour
{

	public string m_name = string.Empty;

	public int m_amount = 1;

	public void OnTrigger()
	{
		if (AchievementsMgr.GetInstance())
		{
			AchievementsMgr.GetInstance().AdvanceAchievement(this.m_name, this.m_amount);
		}
	}
}
