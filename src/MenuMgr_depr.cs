using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton menu kept across scene loads. Drives the top menu, the settings panel, key binding and
/// a dropdown, all drawn with IMGUI in OnGUI.
/// </summary>
public class MenuMgr_depr : MonoBehaviour
{
	//VARIABLES
		//Uieditor definable
		public TopMenuItem[] topMenuItems;
		/// <summary>
		/// Shown instead of topMenuItems while a SavingManager exists in the loaded scene, so the
		/// same slot count gives a pause menu in game.
		/// </summary>
		public TopMenuItem[] topMenuItemsInGame;
		/// <summary>
		/// Screen position of the first top menu button. Each following button moves by
		/// topMenuItemOffset.
		/// </summary>
		public Vector2 topMenuPosition = Vector2.zero;
		public Vector2 topMenuItemOffset = Vector2.zero;
		public float submenuWidth = 500;
		/// <summary>
		/// x is the top margin and y the bottom margin of the settings area. With a 1080 high
		/// screen and the defaults, the area is 980 high.
		/// </summary>
		public Vector2 submenutopbottommargins = new Vector2(50, 50);
		
	 // Not edit these, use MenuMgr.GetInstance()
		public bool topMenuOpen = true;
		public bool optionsOpen  = true;
		public bool keybindingOptionsOpen  = false;
		/// <summary>
		/// Setup name handed to SetupManager.ActivateSetup once the first level has loaded after
		/// StartNewGame.
		/// </summary>
		public string newGameSetup = "Setup001";

		//When we start a new game, we activate the Setup only after the level loaded is finished. We store the setup name here until
		//we actually activate it.
		private string activateSetupWhenLvlLoaded = string.Empty;


		//Submenu settings holders
		private int set_resolution_index;
		private int set_detail_level;
		private bool set_fullscreen;
		private bool set_vsync;
		private float set_brightness;
		private bool set_enable_sound;
		private float set_sound_volume;
		private bool set_enable_music;
		private float set_music_volume;
		private bool set_invert_mouse;
		private float set_mouse_sensitivity;
		/// <summary>
		/// Set only by OpenSettings. Until then ApplySettings must not write the set_ fields,
		/// because they still hold their defaults and would overwrite stored prefs.
		/// </summary>
		private bool set_hasLoaded;

		//When loading from a new game tp an actual level (and not a saved game), we need to deactivate the fullscreen menu only after the scene is loaded. Too lazy to define some event
		private bool loadWhenLvlChangeDone;

		//Input remapping
		private int pendingForKey = -1;
		/// <summary>
		/// Working copy of the bindings. It is edited in the keybinding panel and only copied into
		/// InputManager when Apply is pressed, so Close throws the edits away.
		/// </summary>
		private List<CustomButton> buttonListLocal = new List<CustomButton>();
		/// <summary>
		/// Value of topMenuOpen seen in the previous OnGUI call, used to catch the moment the menu
		/// opens.
		/// </summary>
		private bool oldtmo;
		private bool currentlYInGame;

		//Private dropdown container variables
			private bool isDropdownOpen;
			private Vector2 dropdownPos;
			private float dropdownWidth;
			private string[] dropDownElements;
			private delegate void DropdownCB(int ind);
			private DropdownCB dd_callback;


	//METHODS

	public void ApplyInputSettings(){
			InputManager im = GetComponent<InputManager>();
			for(int i = 0;i<im.buttonList.Count;i++){
			}	
	}

	/// <summary>
	/// PlayerPrefs keys take the form "input_" plus the button name, matching ClearInputSettings.
	/// </summary>
	public void LoadInputSettings(){
		InputManager im = GetComponent<InputManager>();
		for(int i = 0;i<im.buttonList.Count;i++){
			if(PlayerPrefs.HasKey("input_"+im.buttonList[i].name))
			{
			}
		}	
	}

	//Calling this will remove all the saved input settings, and you will start with the default variables
	public void ClearInputSettings(){
		InputManager im = GetComponent<InputManager>();
			//Walk each input control and call them like: "input_Jump" --> button pressed (int)
			for(int i = 0;i<im.buttonList.Count;i++){
				if(PlayerPrefs.HasKey("input_"+im.buttonList[i].name))
				{
					PlayerPrefs.DeleteKey("input_"+im.buttonList[i].name);
				} 
			}
	}

	//This method intended to use when we made some change and apply it.
	public void ApplySettings(){

			if(set_hasLoaded){
				// The sliders run from 0 to 100; volumes are stored on the 0-1 scale their readers use.
				PlayerPrefs.SetInt("set_resolution_index",set_resolution_index);
				PlayerPrefs.SetInt("set_detail_level",set_detail_level);
				PlayerPrefs.SetInt("set_fullscreen",(set_fullscreen?1:0));
				PlayerPrefs.SetInt("set_vsync",(set_vsync?1:0));
				PlayerPrefs.SetFloat("set_brightness",(set_brightness));
				PlayerPrefs.SetInt("set_enable_sound",(set_enable_sound?1:0));
				PlayerPrefs.SetFloat("set_sound_volume",set_sound_volume/100.0f);
				PlayerPrefs.SetInt("set_enable_music",(set_enable_music?1:0));
				PlayerPrefs.SetFloat("set_music_volume",set_music_volume/100.0f);
				PlayerPrefs.SetInt("set_invert_mouse",(set_invert_mouse?1:0));
				PlayerPrefs.SetFloat("set_mouse_sensitivity",set_mouse_sensitivity);
				Screen.SetResolution(Screen.resolutions[set_resolution_index].width,Screen.resolutions[set_resolution_index].height,set_fullscreen);
			}
			//Otherwise, it's called from class setup
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("set_detail_level",QualitySettings.names.Length-1),true);
			QualitySettings.vSyncCount =PlayerPrefs.GetInt("set_vsync",1);
	}

	/// <summary>
	/// Scene index logic: when no SavingManager is present the menu is assumed to sit in the scene
	/// before the first level, so the next index is loaded. Otherwise the current scene is
	/// reloaded.
	/// </summary>
	public void ResumeGame(){
		//TOP menu ITEM 1
		//_core probably loeaded. The very first scene will be 0 in this case. 
		int scene=SceneManager.GetActiveScene().buildIndex+1;
		//In case the _core is already loaded, this isn't the case, first and 1st level is in the same scene
		if(FindObjectOfType<SavingManager>()){ 
			scene--;
		}
		
		SceneManager.LoadScene(scene);
		topMenuOpen = false;
		optionsOpen = false;
		keybindingOptionsOpen = false;
		// OnLevelWasLoaded sees this flag and marks the initial setup as done, so no new-game
		// setup runs.
		loadWhenLvlChangeDone = true;
	

	}

	//This is called after a level have been loaded.
	void OnLevelWasLoaded(int level){
		//If we actually load a completely new level that had been saved out in db, we need to deactivate the fullscreen menu. 
		//It will override the click anywhere resume game in SetupManager.
		if(loadWhenLvlChangeDone) { 
			SetupManager sm =  FindObjectOfType<SetupManager>();
			sm.initialSetupActivationDone = true;
			loadWhenLvlChangeDone = false;
			
		//If we have a new game selected, we need to load the 1st level here (always), and then activate the initial setup:
		} else if(activateSetupWhenLvlLoaded!=string.Empty) { 
			SetupManager sm =  FindObjectOfType<SetupManager>();
			sm.initialSetupActivationDone = true;
			sm.ActivateSetup(activateSetupWhenLvlLoaded);
			activateSetupWhenLvlLoaded = string.Empty;
		} 

		// Being in game is judged only by whether a SavingManager exists in the loaded scene.
		currentlYInGame = FindObjectOfType<SavingManager>()?true:false;
	}

	public void SaveGame(){
		//TOP menu ITEM 3
		SavingManager sm = FindObjectOfType<SavingManager>();
		if(sm) {
			topMenuOpen = false;
			optionsOpen = false;
			keybindingOptionsOpen = false;
		}
	}


	public void CloseMenu(){
		//TOP menu ITEM 4
		topMenuOpen = false;
		optionsOpen = false;
		keybindingOptionsOpen = false;
	}

	public void OpenMainMenu(){
		// Assumes the main menu scene sits one build index before the current scene. At index 0
		// this gives -1.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex-1);
		optionsOpen=false;
		keybindingOptionsOpen=false;
	}


	/// <summary>
	/// The setup name is stored here and activated in OnLevelWasLoaded, because the scene loads
	/// after this call returns.
	/// </summary>
	public void StartNewGame(){
		//TOP menu ITEM 1
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
		topMenuOpen = false;
		optionsOpen = false;
		keybindingOptionsOpen = false;
		//After the game loads, we need to activate the setup with some default name, like beginsetup-01
		activateSetupWhenLvlLoaded = newGameSetup;


	}

	public void DeleteGame(){
	}

	public void OpenProfiles() {
		//TOP menu ITEM 3
	}

	public void OpenExtras(){
		//TOP menu ITEM 4
	}

	public void QuitGame(){
		//TOP menu ITEM 4
	}

	public void OpenSettings(){
		//TOP menu ITEM 5
		optionsOpen=true;
		keybindingOptionsOpen=false;
		//variable init from prefs
		set_resolution_index = PlayerPrefs.GetInt("set_resolution_index",Screen.resolutions.Length-1);
		set_detail_level = PlayerPrefs.GetInt("set_detail_level",QualitySettings.names.Length-1);
		set_fullscreen=PlayerPrefs.GetInt("set_fullscreen",1)>0?true:false;
		set_vsync=PlayerPrefs.GetInt("set_vsync",1)>0?true:false;
		set_brightness=PlayerPrefs.GetFloat("set_brightness",50.0f);
		
		set_enable_sound=PlayerPrefs.GetInt("set_enable_sound")>0?true:false;
		set_sound_volume=PlayerPrefs.GetFloat("set_sound_volume",0.5f)*100.0f;
		set_enable_music=PlayerPrefs.GetInt("set_enable_music")>0?true:false;
		set_music_volume=PlayerPrefs.GetFloat("set_music_volume",0.5f)*100.0f;
		
		set_invert_mouse=PlayerPrefs.GetInt("set_invert_mouse")>0?true:false;
		set_mouse_sensitivity=PlayerPrefs.GetFloat("set_mouse_sensitivity",7);

		// From here on ApplySettings writes the panel values to PlayerPrefs.
		set_hasLoaded = true;

	}
	public void OpenKeybindings(){
		keybindingOptionsOpen=true;
		// Copies are made so edits do not touch InputManager's list until Apply is pressed.
		buttonListLocal = new List<CustomButton>();
		//Load current input settings to the local container
		InputManager im = GetComponent<InputManager>();
		for(int i = 0;i<im.buttonList.Count;i++){
			CustomButton c = new CustomButton();
			c.CopyFrom(im.buttonList[i]);
			buttonListLocal.Add(c);
		}

	}

	//Closes keybinding or other settings
	public void CloseSubmenus(){
		optionsOpen=false;
		keybindingOptionsOpen=false;
	}

	 
	/// <summary>
	/// If more than one MenuMgr_depr exists, this object is destroyed before DontDestroyOnLoad, leaving
	/// only one across scenes.
	/// </summary>
	void Start () {
		//In case we have some out there, destroy it
		if(FindObjectsOfType<MenuMgr_depr>().Length>1){
				Destroy(gameObject);
				return;
		}

		//This is placed in _eng, since it must be accessabla from anywhere, and the menu is important in the game. 
		DontDestroyOnLoad(gameObject);

		//Load saved input settings, if any
		LoadInputSettings();
		//Load out new settings, if any, otherwise the fallback..
		ApplySettings();

	}
	
	void Update () {
		// Escape is ignored while time is stopped.
		if(Time.timeScale==0) return;
		if(Input.GetKeyDown(KeyCode.Escape)){
			//Toggle main menu if some level is loaded only---!!!!!!!!!!!!!
			if(!topMenuOpen) { 
				topMenuOpen=true;
				optionsOpen=false;
				keybindingOptionsOpen=false;
			} else {
				// Outside a game the top menu stays open on Escape and only the submenus close.
				if(currentlYInGame) topMenuOpen=false;
				optionsOpen=false;
				keybindingOptionsOpen=false;
			}
		}
	}
	
	void OnGUI(){

			// The in-game flag is refreshed only when the menu goes from closed to open, not on
			// every GUI pass.
			if(oldtmo!=topMenuOpen){
				oldtmo=topMenuOpen;
				//Edge changed
				if(topMenuOpen){
					currentlYInGame = FindObjectOfType<SavingManager>()?true:false;
				}
			}
		
		if( topMenuOpen )
		{
			//Determine witch options should appear on the main menu? Main menu or pause menu elements
			TopMenuItem[] topMenuItemsActual = topMenuItems;
			if(currentlYInGame) {
				topMenuItemsActual=topMenuItemsInGame;
			}

			//We need to save out the original topMenuPosition sior further changes
			Vector2 posit = topMenuPosition;
		
			//Adding the menu 
			for(int i=0;i<topMenuItemsActual.Length;i++)
			{

				if(GUI.Button(new Rect(posit.x, posit.y,300,30), topMenuItemsActual[i].menuTitle)  ) {
					// The callback string is the name of a method on this component, called
					// through MonoBehaviour.Invoke, for example "StartNewGame". A name that does
					// not match does nothing.
					Invoke(topMenuItemsActual[i].callback,0);
				}
				posit+=topMenuItemOffset;
					
			}
		}
		float w0 = 200;
		float w1 = 150;
		
		if(keybindingOptionsOpen) {
			//START Keybinding EDIT menu
			GUILayout.BeginArea (new Rect (Screen.width*0.5f-submenuWidth*0.5f, submenutopbottommargins.x, submenuWidth, Screen.height-submenutopbottommargins.x-submenutopbottommargins.y));
			GUILayout.Label ("Edit controls");
			for(int i = 0;i<buttonListLocal.Count;i++)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(buttonListLocal[i].name,GUILayout.Width(w0));
				GUILayout.FlexibleSpace();

				string btnname=string.Join(", ",buttonListLocal[i].bcode);
				if(pendingForKey==i) { //While waiting for a key, the button shows a prompt instead of the binding
					btnname="Press a key...";
				}

				if(GUILayout.Button(btnname,GUILayout.Width(w1))){
					if(pendingForKey == i) { //Already active, we need to cancel the pending state
						pendingForKey=-1;
					} else {
						pendingForKey=i; //Waiting for event
					}

				}
				GUILayout.EndHorizontal();
			}
			//Apply and close buttons
			GUILayout.BeginHorizontal();
				if(GUILayout.Button("Apply")){
					InputManager im = GetComponent<InputManager>();
						// The InputManager list is replaced with fresh copies, so later edits to
						// buttonListLocal do not leak into it.
						im.buttonList.Clear();
						for(int i = 0;i<buttonListLocal.Count;i++){
							CustomButton c = new CustomButton();
							c.CopyFrom(buttonListLocal[i]);
							im.buttonList.Add(c);
						}
						ApplyInputSettings();
				}
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Close")){
					// Returns to the options panel and reloads its values from prefs.
					OpenSettings();
				}
			GUILayout.EndHorizontal();



			//Redraw the buttons in the next event
			if(pendingForKey>=0) {
				// Any key other than Escape becomes the row's key and ends the waiting state. Escape
				// is left alone here because Update also uses it to toggle the menu.
				if (Event.current.isKey && Event.current.keyCode != KeyCode.Escape) {
					buttonListLocal[pendingForKey].bcode[0]=Event.current.keyCode;
					pendingForKey=-1;
				}
			} 
				
			GUILayout.EndArea();

		} else if (optionsOpen) {

				//START Options menu
				GUILayout.BeginArea (new Rect (Screen.width*0.5f-submenuWidth*0.5f, submenutopbottommargins.x, submenuWidth, Screen.height-submenutopbottommargins.x-submenutopbottommargins.y));
				GUILayout.Label ("Options");
				
				//resolution
				GUILayout.BeginHorizontal();
				GUILayout.Label("Resolution",GUILayout.Width(w0));
				GUILayout.FlexibleSpace();
				// set_resolution_index comes from prefs. If it is outside the current length of
				// Screen.resolutions, this line throws.
				Resolution res = Screen.resolutions[set_resolution_index];
				// A 1x1 layout rect whose position is used to place the dropdown. Its coordinates
				// are relative to the GUILayout area, so OpenDropdown adds the area offset.
				Rect rect =  GUILayoutUtility.GetRect(1,1);   //Report back the coordinates of the previous GUI element for dropdown positioning.
				if(GUILayout.Button("[ "+res.width+"x"+res.height+" ]",GUILayout.Width(w1))){
					//Populate Dropdown values
					string[] els = new string[Screen.resolutions.Length];
					for(int e=0;e<els.Length;e++){
						els[e]=Screen.resolutions[e].width+"x"+Screen.resolutions[e].height;
					}

					OpenDropdown(rect,w1,els,DD_Resoulution);
				}
				GUILayout.EndHorizontal();
					
					//detail level
					GUILayout.BeginHorizontal();
					GUILayout.Label("Detal level",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					rect =  GUILayoutUtility.GetRect(1,1);   //Report back the coordinates of the previous GUI element for dropdown positioning.
					if(GUILayout.Button(QualitySettings.names[set_detail_level],GUILayout.Width(w1))){
						OpenDropdown(rect, w1, QualitySettings.names, DD_DetailLvl);
					}
					GUILayout.EndHorizontal();
					
					//fullscreen
					GUILayout.BeginHorizontal();
					GUILayout.Label("Fullscreen",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_fullscreen = GUILayout.Toggle(set_fullscreen,"",GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Vsync
					GUILayout.BeginHorizontal();
					GUILayout.Label("Vsync",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_vsync = GUILayout.Toggle(set_vsync,"",GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//brightness
					GUILayout.BeginHorizontal();
					GUILayout.Label("Brightness",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_brightness = GUILayout.HorizontalSlider(set_brightness,0,100,GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Soundfx enable
					GUILayout.BeginHorizontal();
					GUILayout.Label("Enable sounds",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_enable_sound = GUILayout.Toggle(set_enable_sound,"",GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Soundfx volume
					GUILayout.BeginHorizontal();
					GUILayout.Label("Sound volume",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_sound_volume = GUILayout.HorizontalSlider(set_sound_volume,0,100,GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Music enable
					GUILayout.BeginHorizontal();
					GUILayout.Label("Enable music",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_enable_music = GUILayout.Toggle(set_enable_music,"",GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Music volume
					GUILayout.BeginHorizontal();
					GUILayout.Label("Music volume",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_music_volume = GUILayout.HorizontalSlider(set_music_volume,0,100,GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Invert mouse in 3D
					GUILayout.BeginHorizontal();
					GUILayout.Label("Invert mouse",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_invert_mouse = GUILayout.Toggle(set_invert_mouse,"",GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Mouse sensitivity
					GUILayout.BeginHorizontal();
					GUILayout.Label("Mouse sensitivity ("+set_mouse_sensitivity+")",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					set_mouse_sensitivity = GUILayout.HorizontalSlider(set_mouse_sensitivity,0,30,GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Languages
					GUILayout.BeginHorizontal();
					GUILayout.Label("Language",GUILayout.Width(w0));
					GUILayout.FlexibleSpace();
					GUILayout.Label("Dropdown placeholder",GUILayout.Width(w1));
					GUILayout.EndHorizontal();
					
					//Edit keybindings
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					if(GUILayout.Button("Edit controls")){
						OpenKeybindings();
					}
					GUILayout.EndHorizontal();
					
					//Controls
					GUILayout.BeginHorizontal();
					if(GUILayout.Button("Apply")){
						ApplySettings();
					}
					GUILayout.FlexibleSpace();
					if(GUILayout.Button("Close")){
						CloseSubmenus();
					}
					GUILayout.EndHorizontal();
					GUILayout.EndArea ();
		}

		//DRAW DROPDOWN if open
		if(isDropdownOpen) {
				// Each entry is given 20 pixels of height. For example, 5 entries make the window
				// 100 high.
				Rect rect = new Rect(dropdownPos.x,dropdownPos.y,dropdownWidth,dropDownElements.Length*20);
				GUILayout.Window(0,rect,DropdownWindow,"");

				//If clicked outside, close the container
				if(Input.GetKeyDown(KeyCode.Mouse0))
				{
						// The hit box is made 40 pixels taller than the list before checking the
						// click. Mouse y is flipped because GUI y runs downward.
						rect.height += 40;
						if(!rect.Contains(new  Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y)))
						isDropdownOpen = false;
				}
		}
	}

	//DROPDOWN callbacks
	private void DD_Resoulution(int ind) {
		set_resolution_index = ind;
	}

	private void DD_DetailLvl(int ind) {
		set_detail_level = ind;
	}

	private void DropdownWindow(int windowid) {
			for(int i=0;i<dropDownElements.Length;i++)
		{
			if(GUILayout.Button(dropDownElements[i])){
				dd_callback.Invoke(i);
				isDropdownOpen = false;
			}
		}
	}

	private void OpenDropdown(Rect parentPos,float w,string[] elms,DropdownCB callback ){
		isDropdownOpen=true;
		// Converts area-relative coordinates to screen space using the same origin as BeginArea,
		// plus 20 pixels so the list opens below the button.
		dropdownPos.x = parentPos.x+(Screen.width*0.5f-submenuWidth*0.5f);
		dropdownPos.y = parentPos.y+submenutopbottommargins.x+20;
		dropdownWidth = w;
		dropDownElements = elms;
		dd_callback = callback;
	}


	//Top menu container class
	[System.Serializable]
	public class TopMenuItem {
		public string menuTitle = string.Empty;
		/// <summary>
		/// Name of a method on MenuMgr_depr that is run through Invoke when the button is pressed.
		/// </summary>
		public string callback = string.Empty;
		public bool isActive = true;
	}
}
