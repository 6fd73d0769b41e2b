using UnityEngine;

/// <summary>
/// Variant that uses an assigned floor object instead of looking one up by name.
/// </summary>
public class FloorIndependentActivator : IndependentActivator {
	public GameObject currentFloor;

	public override void CheckActivationStatus()
	{
		// Starts hidden; every early return leaves the object inactive.
		gameObject.SetActive(false);

		if (isCollected)
		{
			return;
		}

		bool gori = false;

		if (includeInAllSetups)
		{
			gori = true;
		}
		else
		{
			for (int i = 0; i < setupsThatThisBelongsTo.Length; i++)
			{
				// Null setup entries are skipped, unlike in the base class.
				if (!setupsThatThisBelongsTo[i])
				{
					continue;
				}

				if (setupsThatThisBelongsTo[i].activeSelf)
				{
					gori = true;
					break;
				}
			}
		}

		if (gori)
		{
			if (!currentFloor)
			{
				return;
			}

			var floor = currentFloor.transform;

			if (floor && floor.gameObject.activeInHierarchy)
			{
				bool osuspito = false;

				var acts = floor.GetComponentsInChildren<ActivationTrigger>();
				for (int i = 0; i < acts.Length; i++)
				{
					if (acts[i].CheckInside(transform.position))
					{
						osuspito = true;
						break;
					}
				}

				// A floor with no triggers counts as containing the object.
				if (acts.Length == 0)
				{
					osuspito = true;
				}

				if (osuspito)
				{
					gameObject.SetActive(true);
				}
			}
		}
	}
}
