/*
 * Maps named game actions to keyboard keys, joystick buttons and joystick axes, and answers
 * per-frame queries about them. Each CustomButton holds parallel columns (bcode, axis,
 * axisSidePositive). A query walks the columns of the named button and stores the matching column
 * in ActiveInputColumn, which reserved-key checks and prompt labels read later. Keys are polled
 * straight from Unity's Input. Axis columns instead get a simulated edge state computed once per
 * frame in Update, so the Down and Up queries on axes depend on Update having run that frame. A
 * static instance is shared, and defaultButtonList is a copy of buttonList taken in Awake.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;


/** Using CustomButton
	-- DefaultButtonList is the default button configuration. This does not Change.
	-- InputManager has the ButtonList, which should be set by the player at some point.
*/

public class InputManager : MonoBehaviour {
    /// <summary>
    /// Lookups below take the button name as a string and compare it to CustomButton.name ignoring
    /// case, not this enum.
    /// </summary>
    public enum ButtonName {
        Forward
        ,Back
        ,Left
        ,Right
        ,Sneak
        ,Run
        ,Skill1
        ,Skill2
        ,Skill3
        ,Skill4
        ,Skill5
        ,Skill6
        ,Manipulate1
        ,Manipulate2
        ,Manipulate3
        ,Manipulate4
        ,Map
        ,SkillTree
        ,QuestLog
	,Select
        ,Throw
        ,Drop
    };
    
    /// <summary>
    /// Display names for the digit row and keypad, used both ways: GetKeyName turns Alpha5 into "5"
    /// and Keypad5 into "NUM5", and GetKeyCode turns those strings back into key codes.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keycodeMap = new Dictionary<string, KeyCode>{
        {"0", KeyCode.Alpha0},
        {"1", KeyCode.Alpha1},
        {"2", KeyCode.Alpha2},
        {"3", KeyCode.Alpha3},
        {"4", KeyCode.Alpha4},
        {"5", KeyCode.Alpha5},
        {"6", KeyCode.Alpha6},
        {"7", KeyCode.Alpha7},
        {"8", KeyCode.Alpha8},
        {"9", KeyCode.Alpha9}, // don't have to worry about re_alpha#s, they're redundant.
        {"NUM0", KeyCode.Keypad0},
        {"NUM1", KeyCode.Keypad1},
        {"NUM2", KeyCode.Keypad2},
        {"NUM3", KeyCode.Keypad3},
        {"NUM4", KeyCode.Keypad4},
        {"NUM5", KeyCode.Keypad5},
        {"NUM6", KeyCode.Keypad6},
        {"NUM7", KeyCode.Keypad7},
        {"NUM8", KeyCode.Keypad8},
        {"NUM9", KeyCode.Keypad9}
    }; 
    
    /// <summary>
    /// Set by the first Awake or found lazily by GetInstance; cleared in OnDestroy only by the
    /// object it points to.
    /// </summary>
    private static InputManager instance;
	
	public List<CustomButton> buttonList = new List<CustomButton>();
	public List<CustomButton> defaultButtonList = new List<CustomButton>();
	public bool openWindow = false;
    /// <summary>
    /// Axis threshold: an axis column counts as pressed only when its value, sign-flipped for the
    /// negative side, is above this depth.
    /// </summary>
    float axisSimulatedButtonDownDepth = 0.5f;
	private CustomButton selectedButton = null;
    /// <summary>
    /// Column of the binding that last satisfied a query; IsReservedButton and GetSkipKeyName use
    /// it to pick which binding to judge or name.
    /// </summary>
    public int ActiveInputColumn { get; private set; }

	/// <summary>
	/// Keys flagged by IsReservedButton: the arrows, Space, Return, Escape, and joystick buttons 0
	/// and 1 on any pad; reservedAxis below does the same for axes.
	/// </summary>
	KeyCode[] reservedKeyCodes = new KeyCode[]{
		 KeyCode.LeftArrow
		,KeyCode.RightArrow
		,KeyCode.UpArrow
		,KeyCode.DownArrow
		,KeyCode.Space
		,KeyCode.Return
		,KeyCode.Escape
		,KeyCode.JoystickButton0
		,KeyCode.Joystick1Button0
		,KeyCode.Joystick2Button0
		,KeyCode.Joystick3Button0
		,KeyCode.Joystick4Button0
		,KeyCode.Joystick5Button0
		,KeyCode.Joystick6Button0
		,KeyCode.Joystick7Button0
		,KeyCode.Joystick8Button0
		,KeyCode.JoystickButton1
		,KeyCode.Joystick1Button1
		,KeyCode.Joystick2Button1
		,KeyCode.Joystick3Button1
		,KeyCode.Joystick4Button1
		,KeyCode.Joystick5Button1
		,KeyCode.Joystick6Button1
		,KeyCode.Joystick7Button1
		,KeyCode.Joystick8Button1
    };
	string[] reservedAxis = new string[] {
		"L Horizontal",
		"L Vertical",
		"D Pad X",
		"D Pad Y"
	};
	
	/// <summary>
	/// Only the first instance becomes the static one. The default list is copied from whatever
	/// buttonList holds at Awake, so it captures the configuration set up before play, and later
	/// changes to buttonList leave it untouched.
	/// </summary>
	void Awake()
	{
		if(!instance) {
			instance = this;
		}
		PopulateDefaultList();
	}
	
	public static InputManager GetInstance() {
		if(instance == null) {
			instance = FindObjectOfType<InputManager>();
		}
		
		return instance;
	}
	
	/// <summary>
	/// Each entry is a new CustomButton filled by CopyFrom, so the default list and the live list
	/// hold separate objects.
	/// </summary>
	public void PopulateDefaultList() {
		defaultButtonList.Clear();
		
		for(int i = 0; i < buttonList.Count; i++) {
			CustomButton inst = new CustomButton();
			inst.CopyFrom(buttonList[i]);
			defaultButtonList.Add(inst);
		}
	}
	
	/// <summary>
	/// Reverse of PopulateDefaultList: rebuilds buttonList from new copies of the defaults, so
	/// later rebinding doesn't touch defaultButtonList's objects.
	/// </summary>
	public void SetKeysToDefault() {
		buttonList.Clear();
		for(int i = 0; i < defaultButtonList.Count; i++) {
			CustomButton inst = new CustomButton();
			inst.CopyFrom(defaultButtonList[i]);
			buttonList.Add(inst);
		}
	}
	
	/// <summary>
	/// Compares entry by entry with CustomButton.Equals, so both lists must be in the same order
	/// and defaultButtonList at least as long as buttonList.
	/// </summary>
	public bool IsUsingDefaultKeys() {
		for(int i = 0; i < buttonList.Count; i++) {
			if(!buttonList[i].Equals(defaultButtonList[i])) {
                return false;
            }
		}
		return true;
	}
	
	/// <summary>
	/// Treats a key as a joystick button if it lies within 20 enum steps of one of the nine
	/// button-0 codes. This relies on KeyCode numbering each pad's buttons contiguously; for
	/// example, Joystick3Button0 + 4 matches Joystick3Button4.
	/// </summary>
	public static bool GetIsJoystickKey(KeyCode kc) {
		KeyCode[] keycodeOffsets = new KeyCode[] {
			 KeyCode.JoystickButton0
			,KeyCode.Joystick1Button0
			,KeyCode.Joystick2Button0
			,KeyCode.Joystick3Button0
			,KeyCode.Joystick4Button0
			,KeyCode.Joystick5Button0
			,KeyCode.Joystick6Button0
			,KeyCode.Joystick7Button0
			,KeyCode.Joystick8Button0
		};
		
		for(int i = 0; i < keycodeOffsets.Length; i++) {
	        for(int n = 0; n < 20; n++) {
	            if(keycodeOffsets[i] + n == kc)
	                return true;    
	        }
		}
		return false;
	}
	
	/// <summary>
	/// side true reads the positive half of the axis and false the negative half. For example, raw
	/// -0.8 with side false becomes 0.8, which is past the 0.5 depth, so the result is true.
	/// </summary>
	bool GetAxisDown(string axis, bool side) {
		float axisValue = Input.GetAxisRaw(axis);
		if(!side) {
			axisValue = -axisValue;
		}
		return axisValue > axisSimulatedButtonDownDepth;
	}
	
	/// <summary>
	/// A non-negative index tests that one column. An index of -1 tests every column that has an
	/// axis name and is true if any of them is pushed.
	/// </summary>
	bool GetAxisDownFromButton(CustomButton btn, int index) {
		if(index >= 0) {
			return GetAxisDown(btn.axis[index], btn.axisSidePositive[index]);
		}
		for(int i = 0; i < btn.axis.Length; i++) {
			if(!IsButtonAxisBased(btn, i)) {
				continue;
			}
			
			if(GetAxisDown(btn.axis[i], btn.axisSidePositive[i])) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A column counts as axis-based when it has a non-empty axis name, whatever its bcode holds;
	/// -1 asks whether any column does.
	/// </summary>
	static bool IsButtonAxisBased(CustomButton btn, int index) {
		if(index >= 0) {
			return !string.IsNullOrEmpty(btn.axis[index]);	
		}
		for(int i = 0; i < btn.axis.Length; i++) {
			if(!string.IsNullOrEmpty(btn.axis[i])) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Judges one column of the named button, by default the column last used. Unknown names return
	/// false.
	/// </summary>
	public bool IsReservedButton(string btnName, int column = -1) {
		if(column < 0) {
			column = ActiveInputColumn;
		}
		CustomButton btn = GetButtonObject(btnName);
		if(btn == null) return false;
		
		for(int i = 0; i < reservedKeyCodes.Length; i++) {
			if(reservedKeyCodes[i] == btn.bcode[column]) return true;
		}
		
		for(int i = 0; i < reservedAxis.Length; i++) {
			if(reservedAxis[i] == btn.axis[column]) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Derives edge states for axis-bound buttons, which Input can't report. A change from Up to
	/// pushed becomes JustDown for this frame and Down the next, and a release gives JustUp and
	/// then Up. A JustDown or JustUp state is replaced by the plain new state directly, so a
	/// release on the frame right after JustDown goes to Up with no JustUp frame, and the reverse
	/// holds for a press after JustUp.
	/// </summary>
	void Update () {
		for(int i = 0; i < buttonList.Count; i++) {
			if(IsButtonAxisBased(buttonList[i], -1)) {
				CustomButton.KeyState stateToBe = GetAxisDownFromButton(buttonList[i], -1) ? CustomButton.KeyState.Down : CustomButton.KeyState.Up;
				if(stateToBe != buttonList[i].currentState && 
					buttonList[i].currentState != CustomButton.KeyState.JustUp && 
					buttonList[i].currentState != CustomButton.KeyState.JustDown) {
					if(stateToBe == CustomButton.KeyState.Up) {
						stateToBe = CustomButton.KeyState.JustUp;
					}
					if(stateToBe == CustomButton.KeyState.Down) {
						stateToBe = CustomButton.KeyState.JustDown;
					}
				}
				buttonList[i].currentState = stateToBe;
			}
		}
	}
	
	/// <summary>
	/// The first case-insensitive name match wins; returns null when no name matches.
	/// </summary>
	public CustomButton GetButtonObject(string btnName) {
		for(int i = 0; i < buttonList.Count; i++) {
			if(buttonList[i].name.Equals(btnName, StringComparison.OrdinalIgnoreCase)) {
				return buttonList[i];
			}
		}
		return null;
	}
	
	public static string GetKeyName(CustomButton btn, int column = 0) {
		if(btn == null) return "NULL";
		return GetKeyName(btn.bcode[column]);
	}
	
	/// <summary>
	/// Tries a reverse lookup in keycodeMap first and otherwise uses the enum name. For example,
	/// Keypad7 gives "NUM7" and LeftShift gives "LeftShift".
	/// </summary>
	public static string GetKeyName(KeyCode kc) {
		if(keycodeMap.ContainsValue(kc)) {
			return keycodeMap.FirstOrDefault(x => x.Value == kc).Key;
		}
		return kc.ToString();
	}
	
	/// <summary>
	/// Inverse of GetKeyName: map strings come first, and anything else is parsed as a KeyCode enum
	/// name with Enum.Parse, which throws for unknown names.
	/// </summary>
	public static KeyCode GetKeyCode(string kc) {
		if(keycodeMap.ContainsKey(kc)) {
			return keycodeMap[kc];
		}
		return (KeyCode)System.Enum.Parse(typeof(KeyCode), kc);
	}
	
	/// <summary>
	/// Builds the label shown for one column. Axis columns get stick or pad names with a direction;
	/// for example, "L Vertical" on the positive side reads "LS Down", and unknown axes get the
	/// axis name plus (+) or (-). Joystick buttons are named by their offset from button 0, so
	/// Joystick2Button3 is "Y" and offset 12 is "BTN12". Anything else falls back to GetKeyName.
	/// </summary>
	public static string GetButtonNameFromObject(CustomButton cb, int index = 0) {
		if(IsButtonAxisBased(cb, index)) {
			switch(cb.axis[index]) {
				case "L Horizontal":
					return "LS " + (cb.axisSidePositive[index] ? "Right" : "Left");
				case "L Vertical":
					return "LS " + (cb.axisSidePositive[index] ? "Down" : "Up");
				case "R Horizontal":
					return "RS " + (cb.axisSidePositive[index] ? "Right" : "Left");
				case "R Vertical":
					return "RS " + (cb.axisSidePositive[index] ? "Down" : "Up");
				case "D Pad X":
					return "DPad " + (cb.axisSidePositive[index] ? "Right" : "Left");
				case "D Pad Y":
					return "DPad " + (cb.axisSidePositive[index] ? "Up" : "Down");
				case "L Trigger": 
					return "LT";
				case "R Trigger":
					return "RT";
				default:
					return cb.axis[index] + (cb.axisSidePositive[index] ? "(+)" : "(-)");
            }
		} else if(GetIsJoystickKey(cb.bcode[index])) {
			KeyCode[] jsOffsets = new KeyCode[]{
				KeyCode.JoystickButton0
				,KeyCode.Joystick1Button0
				,KeyCode.Joystick2Button0
				,KeyCode.Joystick3Button0
				,KeyCode.Joystick4Button0
				,KeyCode.Joystick5Button0
				,KeyCode.Joystick6Button0
				,KeyCode.Joystick7Button0
				,KeyCode.Joystick8Button0
			};
			string[] joystickButtonNames = new string[] {
				 "A"
				,"B"
				,"X"
				,"Y"
				,"LB"
				,"RB"
				,"BACK"
				,"START"
				,"LS Press"
				,"RS Press"
			};
			for(int i = 0; i < jsOffsets.Length; i++) {
				for(int n = 0; n < 19; n++) {
					if(jsOffsets[i] + n == cb.bcode[index]) {
						if(n < joystickButtonNames.Length) {
							return joystickButtonNames[n];	
						}
						return "BTN" + n;
					}                  
				}
			}
		}
		return GetKeyName(cb.bcode[index]);
	}

	#region GETTERS
	// Keyboard button edition
	public bool GetButtonDown(string btnName) {
		// Scans every column of each name match. Axis columns use the JustDown state set in
		// Update, and key columns use Input.GetKeyDown; the first hit stores its column in
		// ActiveInputColumn.
		for(int i = 0; i < buttonList.Count; i++) {
			if(buttonList[i].name.Equals(btnName, StringComparison.OrdinalIgnoreCase)) {
				for(int n = 0; n < buttonList[i].bcode.Length; n++) {
	        if(IsButtonAxisBased(buttonList[i], n)) {
	          if(buttonList[i].currentState == CustomButton.KeyState.JustDown) {
	            ActiveInputColumn = n;
	            return true;
	          }
	          continue;
	        }
	        
	        if(Input.GetKeyDown(buttonList[i].bcode[n])) {
	          ActiveInputColumn = n;
	          return true;
	        }
					
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Held check: axis columns are read live against the depth threshold rather than through
	/// Update's state, and key columns use Input.GetKey.
	/// </summary>
	public bool GetButton(string btnName) {
		for(int i = 0; i < buttonList.Count; i++) {
			if(buttonList[i].name.Equals(btnName, StringComparison.OrdinalIgnoreCase)) {
				for(int n = 0; n < buttonList[i].bcode.Length; n++) {
					if(IsButtonAxisBased(buttonList[i], n)) {
						if(GetAxisDownFromButton(buttonList[i], n)) {
							ActiveInputColumn = n;
							return true;
						}
						continue;
					}
					
					if(Input.GetKey(buttonList[i].bcode[n])) {
						ActiveInputColumn = n;
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Release check mirroring GetButtonDown, using JustUp for axis columns and Input.GetKeyUp for
	/// keys.
	/// </summary>
	public bool GetButtonUp(string btnName) {
		for(int i = 0; i < buttonList.Count; i++) {
			if(buttonList[i].name.Equals(btnName, StringComparison.OrdinalIgnoreCase)) {
				for(int n = 0; n < buttonList[i].bcode.Length; n++) {
					if(IsButtonAxisBased(buttonList[i], n)) {
						if(buttonList[i].currentState == CustomButton.KeyState.JustUp) {
							ActiveInputColumn = n;
							return true;
						}
						continue;
					}
					if(Input.GetKeyUp(buttonList[i].bcode[n])) {
						ActiveInputColumn = n;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Fixed skip bindings outside buttonList: Space sets column 0 and button 0 on any pad sets
	/// column 1, so GetSkipKeyName can label the prompt for the device used.
	/// </summary>
	public bool GetSkipKeyDownHold(){
			if(Input.GetKey(KeyCode.Space)){
				ActiveInputColumn = 0;
				return true;	
			}
			else if(Input.GetKey(KeyCode.JoystickButton0)){
				ActiveInputColumn = 1;
				return true;
			} else {
				return false;
			}
	}

	/// <summary>
	/// Same bindings as GetSkipKeyDownHold, but true only on the frame of the press.
	/// </summary>
	public bool GetSkipKeyDown(){
		if(Input.GetKeyDown(KeyCode.Space)){
			ActiveInputColumn = 0;
			return true;
		}
		else if(Input.GetKeyDown(KeyCode.JoystickButton0)){
			ActiveInputColumn = 1;
			return true;
		} else {
			return false;
		}

	}
	
	/// <summary>
	/// Column 0 names Space; any other column gives "A", the pad label for button 0.
	/// </summary>
	public string GetSkipKeyName(){
		if(ActiveInputColumn == 0) {
			return KeyCode.Space.ToString();
		}
		return "A";
	}
	

	/// <summary>
	/// Escape sets column 0. Pad button 7 sets column 1, and pad button 1 counts too, but only when
	/// isMenuOpen is true.
	/// </summary>
	public bool GetEscKeyDown(bool isMenuOpen = false)
	{
		bool isJSBackKeyAvailable = false;
		if(isMenuOpen){
			isJSBackKeyAvailable = Input.GetKeyDown(KeyCode.JoystickButton1);
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			ActiveInputColumn = 0;
			return true;
		}
		else if (Input.GetKeyDown(KeyCode.JoystickButton7) || isJSBackKeyAvailable)
		{
			ActiveInputColumn = 1;
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Releases the static reference only if it points here, so GetInstance then searches again for
	/// a remaining manager.
	/// </summary>
	void OnDestroy() {
		buttonList = null;
		if(instance == this) {
			instance = null;
		}
	}
	#endregion
}
