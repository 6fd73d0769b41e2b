/*
 * Fills the variables of a sibling uiLocLine with control names, one for each entry of
 * keyNameList, and refreshes them roughly once a second so the text follows the active input
 * device. Fixed menu keys resolve to keyboard key names when ActiveInputColumn is 0, and to fixed
 * gamepad labels otherwise. Every other entry is looked up as an InputManager button for the
 * active column.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class uiLocLineVariablesFromKeybinds : MonoBehaviour
{
	private uiLocLine locLine = null;
	public string[] keyNameList = null;
	/// <summary>
	/// The timer starts at 0, so the first Update refreshes again right after Start.
	/// </summary>
	private float timer = 0.0f;
	private float timeBetweenUpdates = 1.0f;

	private static Dictionary<string, int> xbButtonPrompts = null;

	// Use this for initialization
	void Start()
	{
		SetVars();
	}

	public void SetVars()
	{
		locLine = GetComponent<uiLocLine>();
		if(locLine)
		{
			// Values stay in keyNameList order, so variable i of the line receives entry i.
			string[] newValues = new string[keyNameList.Length];

			for(int i = 0; i < keyNameList.Length; i++)
			{
				switch(keyNameList[i])
				{
				case "menu_select":
					newValues[i] = InputManager.GetInstance().ActiveInputColumn == 0 ? KeyCode.Space.ToString() : "A";
					break;
				case "menu_abort":
					newValues[i] = InputManager.GetInstance().ActiveInputColumn == 0 ? KeyCode.Escape.ToString() : "B";
					break;
				case "menu_left":
					newValues[i] = InputManager.GetInstance().ActiveInputColumn == 0 ? KeyCode.LeftArrow.ToString() : "LStick Left";
					break;
				case "menu_right":
					newValues[i] = InputManager.GetInstance().ActiveInputColumn == 0 ? KeyCode.RightArrow.ToString() : "LStick Right";
					break;
				case "menu_up":
					newValues[i] = InputManager.GetInstance().ActiveInputColumn == 0 ? KeyCode.UpArrow.ToString() : "LStick Up";
					break;
				case "menu_down":
					newValues[i] = InputManager.GetInstance().ActiveInputColumn == 0 ? KeyCode.DownArrow.ToString() : "LStick Down";
					break;
				case "menu_movement":
					if(InputManager.GetInstance().ActiveInputColumn == 0)
					{
						newValues[i] = KeyCode.LeftArrow.ToString() + ", " + KeyCode.UpArrow.ToString() + ", " + KeyCode.RightArrow.ToString() + ", " + KeyCode.DownArrow.ToString();
					}
					else
					{
						newValues[i] = "Left stick";
					}
					break;

				case "menu_safe_exit":
					// On keyboard, the safe exit reports whatever key is bound in column 0 to the
					// "Move Down" button.
					newValues[i] = InputManager.GetInstance().ActiveInputColumn == 0 ? InputManager.GetKeyName(InputManager.GetInstance().GetButtonObject("Move Down"), 0) : "B";
					break;

				default:
					CustomButton cb = InputManager.GetInstance().GetButtonObject(keyNameList[i]);

					if(cb != null)
					{
						newValues[i] = InputManager.GetButtonNameFromObject(cb, InputManager.GetInstance().ActiveInputColumn);
					}
					else
					{
						// An unknown button name shows "Undefined" instead of leaving the variable
						// empty.
						newValues[i] = "Undefined";
					}

					break;
				}
			}

			locLine.AssignVariables(newValues);
		}
	}

	// Update is called once per frame
	void Update()
	{
		timer -= Time.deltaTime;
		// The timer counts down, and once it drops below zero the names are rebuilt and the timer
		// is reset to timeBetweenUpdates.
		if(timer < 0.0f)
		{
			SetVars();
			timer = timeBetweenUpdates;
		}
	}
}
