using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class uiProfileItem : MonoBehaviour
{
	public Text label;
	public Toggle toggle;

	private int profileIndex;
	private bool profileExists = false;

	/// <summary>
	/// Saves this profile as current, ticks only this row, puts its name into the profile text and
	/// then continues the flow. A new profile asks for a name; an existing one moves focus to the
	/// cancel button if it is active, or opens the menu otherwise.
	/// </summary>
	void Activate()
	{
		PlayerPrefs.SetInt("currentProfile", profileIndex);
		MenuMgr mMgr = FindObjectOfType<MenuMgr>();
		for(int i = 0; i < mMgr.uiProfilesContainer.childCount; i++)
		{
			uiProfileItem pItem = mMgr.uiProfilesContainer.GetChild(i).GetComponent<uiProfileItem>();
			if(pItem)
			{
				pItem.toggle.isOn = pItem == this;
			}
		}
		mMgr.uiProfileText.GetComponent<uiLocLine>().AssignVariables(new string[]
		                                                             {
			label.text
		});

		if(!profileExists)
		{
			mMgr.cb_ProfileNamePrompt ();
		}
		else
		{
			GameObject pCan = mMgr.uiProfilesCancel.gameObject;
			if(pCan.activeSelf)
			{
				FindObjectOfType<EventSystem>().SetSelectedGameObject(pCan);
			}
			else
			{
				mMgr.OpenMenu();
			}
		}
	}

	public void InitData(int prof, bool exists)
	{
		profileIndex = prof;
		profileExists = exists;
		label.text = FindObjectOfType<MenuMgr>().profData.GetProfileName(prof);
		// A profile that does not exist is never ticked, even when its index matches the saved
		// current profile.
		toggle.isOn = prof == PlayerPrefs.GetInt("currentProfile") && exists ? true : false;

		GetComponent<Button>().onClick.AddListener(() => 
		                                           {
			Activate();
		});
	}
}
