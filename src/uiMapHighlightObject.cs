/*
 * Highlights a map room. ManageActivation checks whether the player is in targetRoom, and whether
 * the configured victim stands inside the room's trigger on the matching floor. It then shows or
 * hides this object, tints its Images and shows only the sub-sections whose areas contain that
 * actor. Update then switches phase every 0.25 s between the player and target colors, hiding the
 * images in a phase whose actor is absent. A room holding both actors therefore flashes between
 * the two colors.
 */
using UnityEngine;

using UnityEngine.UI;

public class uiMapHighlightObject : MonoBehaviour
{
	public GameObject targetRoom = null;
	private bool playerInRoom = false;
	private bool enemyInRoom = false;
	Image[] images = null;

	float timer = 0.0f;
	bool playerPhase = false;

	void SetColor(Color c)
	{
		Image[] imgArr = GetComponentsInChildren<Image>(true);
		for(int i = 0; i < imgArr.Length; i++)
		{
			imgArr[i].color = c;
		}
	}

	void SetSubzoneVisibility(Vector3 pos)
	{
		MapSectionContainer[] subs = GetComponentsInChildren<MapSectionContainer>(true);

		for(int i = 0; i < subs.Length; i++)
		{
			if(!subs[i].area)
			{
				continue;
			}

			subs[i].gameObject.SetActive(subs[i].area.CheckInside(pos));
		}
	}

	public void ManageActivation()
	{
		// Both flags are cleared on each call so that presence from an earlier check does not
		// linger.
		playerInRoom = enemyInRoom = false;

		if(targetRoom == null)
		{
			this.gameObject.SetActive(false);
			return;
		}

		// The player counts as present whenever the room object is active in the hierarchy.
		if(targetRoom.activeInHierarchy)
		{
			this.gameObject.SetActive(true);
			if(MapMgr.GetInstance())
			{
				SetColor(MapMgr.GetInstance().playerColor);
				SetSubzoneVisibility(Movement.GetInstance().transform.position);
				playerInRoom = true;
			}
		}

		ActivationTrigger trg = targetRoom.GetComponent<ActivationTrigger>();
		if(trg)
		{
			GameObject victim = null;
			SetupActivation_Configurator sConf = FindObjectOfType<SetupActivation_Configurator>();
			if(sConf && sConf.victimObject)
			{
				victim = sConf.victimObject.gameObject;
			}

			if(victim)
			{
				Route r = victim.GetComponent<Route>();
				if(r && r.currentFloor && MapMgr.GetInstance())
				{
					bool checkInside = false;

					// For the lobby trigger the victim must be on the floor named "Floor2"; for
					// any other trigger it must be on the map's visible floor.
					if(MapMgr.GetInstance().lobbyActivation == trg)
					{
						checkInside = r.currentFloor.gameObject.name == "Floor2";
					}
					else
					{
						checkInside = r.currentFloor.gameObject.name == MapMgr.GetInstance().VisibleFloor;
					}

					if(checkInside)
					{
						if(trg.CheckInside(victim.transform.position))
						{
							this.gameObject.SetActive(true);
							if(MapMgr.GetInstance())
							{
								SetColor(MapMgr.GetInstance().targetColor);
								SetSubzoneVisibility(victim.transform.position);
								enemyInRoom = true;
							}
						}
					}
				} // route check
			} // victim check
		} // trigger check

		// If the victim check also fails, the object ends up hidden even after the earlier
		// SetActive(true).
		if(!playerInRoom && !enemyInRoom) // apparently, neither actors are in or near the room, so none should be displayed
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The Images, including inactive ones, are cached on first use and fetched again only when the
	/// cache is null or empty. SetColor, by contrast, searches anew on every call.
	/// </summary>
	Image[] ImageComponents
	{
		get
		{
			if(images == null || images.Length == 0)
			{
				images = GetComponentsInChildren<Image>(true); 
			}

			return images;
		}
	}

	public void SetVisible(bool vis)
	{
		for(int i = 0; i < ImageComponents.Length; i++)
		{
			// Destroyed entries in the cache are skipped.
			if(!ImageComponents[i])
			{
				continue;
			}

			ImageComponents[i].enabled = vis;
		}
	}

	// player color -> target color fight
	void Update()
	{
		timer -= Time.deltaTime;
		if(timer < 0.0f)
		{
			timer = 0.25f;
			playerPhase = !playerPhase;

			if(playerPhase)
			{
				if(playerInRoom)
				{
					SetColor(MapMgr.GetInstance().playerColor);
					SetVisible(true);
				}
				else
				{
					SetVisible(false);
				}
			}
			else
			{
				if(enemyInRoom)
				{
					SetColor(MapMgr.GetInstance().targetColor);
					SetVisible(true);
				}
				else
				{
					SetVisible(false);
				}
			}
		}
	}
}
