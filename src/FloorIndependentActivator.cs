/*
 * Decides whether this object is visible from setup membership, a directly assigned floor object
 * and the triggers under that floor. It differs from the name-based base check in three ways: null
 * setup entries are skipped, a missing floor keeps the object hidden, and a floor with no triggers
 * counts as containing every position. ActivationPostProcessor is not raised on this path.
 */
using UnityEngine;

public class FloorIndependentActivator : IndependentActivator {
	public GameObject currentFloor;

	public override void CheckActivationStatus()
	{
		gameObject.SetActive(false);

		if (isCollected)
		{
			return;
		}

		bool inActiveSetup = false;

		if (includeInAllSetups)
		{
			inActiveSetup = true;
		}
		else
		{
			for (int i = 0; i < setupsThatThisBelongsTo.Length; i++)
			{
				// Unassigned entries in the setup list are ignored rather than dereferenced.
				if (!setupsThatThisBelongsTo[i])
				{
					continue;
				}

				if (setupsThatThisBelongsTo[i].activeSelf)
				{
					inActiveSetup = true;
					break;
				}
			}
		}

		if (inActiveSetup)
		{
			// With no floor assigned, the object stays hidden from the SetActive(false) above.
			if (!currentFloor)
			{
				return;
			}

			var floor = currentFloor.transform;

			if (floor && floor.gameObject.activeInHierarchy)
			{
				bool insideTrigger = false;

				var acts = floor.GetComponentsInChildren<ActivationTrigger>();
				for (int i = 0; i < acts.Length; i++)
				{
					if (acts[i].CheckInside(transform.position))
					{
						insideTrigger = true;
						break;
					}
				}

				// A floor without triggers sets no area limit, so the object is shown wherever it
				// stands.
				if (acts.Length == 0)
				{
					insideTrigger = true;
				}

				if (insideTrigger)
				{
					gameObject.SetActive(true);
				}
			}
		}
	}
}
