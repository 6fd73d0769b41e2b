/*
 * When triggered, replaces the target BumpSpeak's newTopic dialog with newDialog and then sets
 * that topic's type.
 */
using UnityEngine;

public class Trigger_AddTopic : MonoBehaviour
{
	public BumpSpeak target;
	
	[LocalizationField]
	public string[] newDialog;
	
	public BumpSpeak.Topic.TopicType type = BumpSpeak.Topic.TopicType.Mundane;
	
	public string newTopic = "normal";
	
	public void OnTrigger()
	{
		if (target)
		{
			target.ReplaceTopic(newTopic, newDialog, true);
			
			BumpSpeak.Topic newTop = target.GetTopic(newTopic);
			// The type is applied only if the topic can be found after the replacement.
			if (newTop != null)
			{
				newTop.type = type;
			}
		}
	}
}
