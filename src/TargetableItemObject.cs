/*
 * Handles the Use button while TargetingMgr has this object targeted: too far away it plays an
 * error sound, otherwise it either uses the object or shows its description. Using sets used,
 * fires OnTrigger on SendTriggerToThisObject, plays a sound and posts a system message. The
 * description shows the name with either the unused or the used text as a fullscreen message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetableItemObject : MonoBehaviour
{
	[LocalizationField]
	public string targetName = "Targetable item";
	[LocalizationField]
	public string targetDescription = "Targetable item description";
	[LocalizationField]
	public string usedDescription = "Targetable item description";
	public bool used;
	public GameObject SendTriggerToThisObject;
	[ItemTypeField]
	public string UsableWithThisItem = "NONE";
	
	public TargetableItemObject ()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if (TargetingMgr.GetInstance().GetCurrentTarget() == gameObject && InputManager.GetInstance().GetButtonDown("Use"))
		{
			// The player must be within 2 world units; a press from farther away only plays
			// invalid_action.
			if (Vector3.Distance(Movement.GetInstance().transform.position, transform.position) > 2f)
			{
				if (AudioMgr.GetInstance())
				{
					AudioMgr.GetInstance().PlaySound("invalid_action", false, 1f);
				}
				return;
			}
			// A non-empty UsableWithThisItem requires the selected inventory item's type name to
			// match it exactly, otherwise the press only shows the description; an empty string
			// lets any press use it.
			if (!used && UsableWithThisItem.Length > 0)
			{
				if (Inventory.GetInstance().GetSelectedItem() != null && Inventory.GetInstance().GetSelectedItem().GetType().ToString() == UsableWithThisItem)
				{
					Use();
				}
				else
				{
					ShowDescription();
				}
			}
			else if (!used)
			{
				Use();
			}
			else
			{
				ShowDescription();
			}
		}
	}
	
	void Use()
	{
		Debug.Log("Item used correctly");
		used = true;
		if (SendTriggerToThisObject)
		{
			TriggerHandler.FireTrigger(SendTriggerToThisObject, "OnTrigger", true, true);
		}
		if (AudioMgr.GetInstance())
		{
			AudioMgr.GetInstance().PlaySound("use", false, 1f);
		}
		if (MessageMgr.GetInstance())
		{
			MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(LocalizationSys.GetWithKey("ID0668", null), MessageMgr.MessageType.System));
		}
	}
	
	void ShowDescription()
	{
		if (AudioMgr.GetInstance())
		{
			AudioMgr.GetInstance().PlaySound("inspect", false, 1f);
		}
		Debug.Log("Show description");
		string text = string.Empty;
		if (used)
		{
			// targetName and the description fields are localization keys, and the resolved texts
			// are joined with a blank line between them.
			text = LocalizationSys.GetWithKey(targetName, null) + "\n\n" + LocalizationSys.GetWithKey(usedDescription, null);
		}
		else
		{
			text = LocalizationSys.GetWithKey(targetName, null) + "\n\n" + LocalizationSys.GetWithKey(targetDescription, null);
		}
		MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(text, MessageMgr.MessageType.Fullscreen, Color.white, 5f, false, false, false));
		MessageMgr.GetInstance().msgHostFullscreen.GetComponent<Image>().enabled = true;
	}
}
