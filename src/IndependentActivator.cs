/*
 * Controls whether an object is shown, based on whether it is not collected, whether it belongs to
 * an active setup object (or all setups), and whether its position falls inside an
 * ActivationTrigger under a named floor of the room binding. The single-string overload stores the
 * floor name, which the parameterless check then uses. The floor-and-room overload replaces the
 * trigger test with a check that the named room is active.
 */
using UnityEngine;

public class IndependentActivator : MonoBehaviour {
	/// <summary>
	/// Raised at the end of the parameterless check whenever it gets past the isCollected test,
	/// whether or not the object ended up active.
	/// </summary>
	public delegate void ActivationPP(IndependentActivator inda);
	public event ActivationPP ActivationPostProcessor = null;

	public GameObject[] setupsThatThisBelongsTo;

	public bool includeInAllSetups;
	public bool isCollected;

	/// <summary>
	/// Child name under the room binding, set by CheckActivationStatus(string). The parameterless
	/// check reads it, so that overload must run first.
	/// </summary>
	private string floor;

	void OnDestroy() {
		// Drops all subscribers so they are not held by the destroyed component.
		ActivationPostProcessor = null;
	}

	public void CheckActivationStatus(string newFloor)
	{
		floor = newFloor;
		CheckActivationStatus();
	}

	public virtual void CheckActivationStatus()
	{
		// Hidden first; each later branch either leaves it hidden or turns it back on, so a
		// collected object always stays hidden.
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
				if (setupsThatThisBelongsTo[i].activeSelf)
				{
					inActiveSetup = true;
					break;
				}
			}
		}

		if (inActiveSetup)
		{
			// Outside play mode the singleton may not be assigned, so the scene is searched
			// instead.
			var env = Application.isPlaying ? StaticRoomBinding.GetInstance() : FindObjectOfType<StaticRoomBinding>();
            var floor = env.transform.Find(this.floor);

			if (floor && floor.gameObject.activeInHierarchy)
			{
				bool insideTrigger = false;

				// Shown only if its position lies inside one of the floor's triggers. A floor with
				// no triggers keeps it hidden, unlike the floor-object subclass.
				var acts = floor.GetComponentsInChildren<ActivationTrigger>();
				for (int i = 0; i < acts.Length; i++)
				{
					if (acts[i].CheckInside(transform.position))
					{
						insideTrigger = true;
						break;
					}
				}

				if (insideTrigger)
				{
					gameObject.SetActive(true);
				}
			}
		}

		if (ActivationPostProcessor != null)
		{
			ActivationPostProcessor(this);
		}
	}

	/// <summary>
	/// Room-level variant: shown when in an active setup and both the named floor and its child
	/// room are active in the hierarchy. No trigger test is made, and the post-processor is not
	/// raised.
	/// </summary>
	public void CheckActivationStatus(string floor, string room)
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
				if (setupsThatThisBelongsTo[i].activeSelf)
				{
					inActiveSetup = true;
				}
			}
		}

		if (inActiveSetup)
		{
			var fl = StaticRoomBinding.GetInstance().transform.Find(floor);

			if (fl && fl.gameObject.activeInHierarchy)
			{
				var ro = fl.Find(room);

				if (ro && ro.gameObject.activeInHierarchy)
				{
					gameObject.SetActive(true);
				}
			}
		}
	}
}
