/*
 * Runs a freezer scene on trigger. If the door object is active, the victim is hidden, the death
 * sequence and animation run, several objects and this one are deactivated, and an achievement
 * advances. Otherwise the victim speaks a line and a child inspect trigger fires. Staggered_Event,
 * public and not called in this class, moves the player to a point on another floor, shows the
 * padlock, hides its use area, plays a video and a follow-up sequence and advances the journal
 * chapter.
 */
using UnityEngine;

public class Trigger_FreezerTemperature : MonoBehaviour {

	public WaypointData assignRoute = null;
	public Transform victim = null;
	public GameObject doorObject = null;
	public GameObject barricadeToDisable = null;

	public GameObject padlockToShow = null;
	public GameObject padlockUseAreaToDisable = null;
	public GameObject deathSequence = null;

	public AnimationSequencerSys aniSeq = null;

	public Vector3 trgCoords;
	public string trgFloor = string.Empty;

	public string playerTag = "Player";

	public void Staggered_Event()
	{
		StaticRoomBinding.GetInstance().ChangeFloor(trgFloor);
		// trgCoords is local to this object; the player is found by tag.
		GameObject.FindGameObjectWithTag(playerTag).transform.position = transform.TransformPoint(trgCoords);

		padlockToShow.SetActive(true);

		padlockUseAreaToDisable.SetActive(false);

		if (FullMotionVideo.GetInstance()) {
		  FullMotionVideo.GetInstance().PlaySequence(postTeleportVideo, null);
		}

		if (postAniSeq) {
			postAniSeq.Launch();
		}

		if (JournalMgr.GetInstance()) {
			JournalMgr.GetInstance().AdvanceJournal(JournalMgr.GetInstance().currentChapter, 1);
		}
	}

	public string postTeleportVideo;
	public AnimationSequencerSys postAniSeq = null;

	[LocalizationField]
	public string dyingLine;

	public GameObject deactivateThis = null;

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		// Marks the teleport point used by Staggered_Event.
		Gizmos.DrawWireSphere(transform.TransformPoint(trgCoords), 0.2f);
	}

	public void OnTrigger()
	{
		// A missing door, victim or route reference makes the trigger do nothing.
		if (!doorObject) {
			return;
		}

		if (!victim) {
			return;
		}

		if (!assignRoute) {
			return;
		}

		if (doorObject.activeSelf) {
			victim.gameObject.SetActive(false);

			if (barricadeToDisable) {
				barricadeToDisable.SetActive(false);
			}

			if (deathSequence) {
				deathSequence.SetActive(true);
			}

			if (aniSeq) {
				aniSeq.Launch();
			}

			if (deactivateThis) {
				deactivateThis.SetActive(false);
			}

			// Code after this still runs in the same call.
			gameObject.SetActive(false);

			if (AchievementsMgr.GetInstance()) {
				AchievementsMgr.GetInstance().AdvanceAchievement("First blood", 1);
			}
		} else {
			// The victim must carry a DialogOverTime component.
			victim.GetComponent<DialogOverTime>().Arm(new string[] {"ID0007"});

			Trigger_Inspect insp = GetComponentInChildren<Trigger_Inspect>();

			if (insp) {
				insp.OnTrigger();
			}
		}
	}
}
