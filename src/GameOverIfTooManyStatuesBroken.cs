/*
 * Each frame, once no statue remains active in the hierarchy and health is still above zero,
 * launches the animation sequence, unless it is playing or game over was triggered.
 */
using UnityEngine;

public class GameOverIfTooManyStatuesBroken : MonoBehaviour
{
	[SerializeField]
	public GameObject[] statues;

	[SerializeField]
	public AnimationSequencerSys aniSeqSys;

	[SerializeField]
	public float dmgPer = 25f;

	private int GetActiveCount()
	{
		int activeCount = 0;
		for (int i = 0; i < statues.Length; i++)
		{
			if (statues[i].activeInHierarchy)
			{
				activeCount++;
			}
		}
		return activeCount;
	}

	private void Update()
	{
		// Returns early when the manager or sequencer is missing, so the calls below can use them.
		if (!GameOverMgr.GetInstance() || !aniSeqSys || aniSeqSys.IsPlaying || GameOverMgr.GetInstance().gameOverTriggered)
		{
			return;
		}
		if (GetActiveCount() == 0 && HealthBarSys.GetInstance().Health > 0f && aniSeqSys)
		{
			aniSeqSys.Launch();
		}
	}
}
