/*
 * Tracks six menu managers in a fixed priority order, keeps only the highest-priority open one,
 * and uses their open state to set the main HUD canvas render mode and the cursor each frame.
 * Start registers the managers. Update closes lower open menus, clears the per-frame open cache,
 * and then applies the cursor rules, where debug and bug-report overrides win. Other code calls
 * IsMenuOpen, optionally filtered by mask or ignoring the caller, and a zero time scale counts as
 * a menu being open.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MenuStacking : MonoBehaviour
{
	/// <summary>
	/// Bit flags, so one mask can select several menus; each MenuItem carries exactly one.
	/// </summary>
	[System.Flags()]
	public enum MenuMask
	{
		None = 0,
		
		GameOver = (1 << 0),
		FMV = (1 << 1),
		MainMenu = (1 << 2),
		Journal = (1 << 3),
		Map = (1 << 4),
		Inventory = (1 << 5)
	}
	
	/// <summary>
	/// Holds all six menus; as a static field it can be reassigned at runtime.
	/// </summary>
	public static MenuMask mask_WorldFreeze = 
		MenuMask.GameOver |
		MenuMask.FMV |
		MenuMask.MainMenu |
		MenuMask.Journal |
		MenuMask.Map |
		MenuMask.Inventory;
	
	private static MenuStacking instance = null;
	/// <summary>
	/// Falls back to a scene search when Awake has not run yet or the stored instance was
	/// destroyed.
	/// </summary>
	public static MenuStacking GetInstance()
	{
		if (instance == null) instance = GameObject.FindObjectOfType<MenuStacking>();
		return instance;
	}
	
	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
		
		items.Clear();
	}
	
	/// <summary>
	/// Wraps one menu manager, found by type and searched again whenever the reference is missing.
	/// Its open state is cached until ClearMenuOpenCache is called.
	/// </summary>
	private class MenuItem
	{
		public MenuMask flag {get;set;}
		public Menu_Base reference;
		public bool cursor {get{return _cursor;}}
		private System.Type refType;
		private bool _cursor;
		
		public MenuItem(System.Type refe, MenuMask fl, bool cur)
		{
			refType = refe;
			reference = GameObject.FindObjectOfType(refe) as Menu_Base;
			flag = fl;
			_cursor = cur;
		}
		
		private bool ConfirmRef()
		{
			if (reference == null) reference = GameObject.FindObjectOfType(refType) as Menu_Base;
			return (reference != null) ? true : false;
		}
		
		public void CloseMenu()
		{
			if (!ConfirmRef())
				return;
			
			reference.CloseMenu();
		}
		
		private bool _cachedIsMenuOpen;
		private bool _isCached;
		
		public void ClearMenuOpenCache()
		{
			_isCached = false;
		}
		
		/// <summary>
		/// Asks the manager only once per cache cycle; a manager that cannot be found counts as
		/// closed.
		/// </summary>
		public bool IsMenuOpen()
		{
			if (!_isCached)
			{
				_isCached = true;
				
				if (ConfirmRef())
					_cachedIsMenuOpen = reference.IsMenuOpen();
				else
					_cachedIsMenuOpen = false;
			}

			return _cachedIsMenuOpen;
		}
	}

	private List<MenuItem> items = new List<MenuItem>();

	public void ClearItems()
	{
		items.Clear();
	}

	public List<string> OpenMenusList
	{
		get
		{
			List<string> openMenus = new List<string>();
			for(int i = 0; i < items.Count; i++)
			{
				if(items[i].IsMenuOpen())
				{
					openMenus.Add(items[i].reference.ToString());
				}
			}
			return openMenus;
		}
	}
	public bool IsMenuOpen(MonoBehaviour current = null)
	{
		// A zero time scale is reported as an open menu, even if no registered menu is open.
		if(Time.timeScale == 0.0f) return true;
		
		for (int i = 0; i < items.Count; i++)
		{
			// Passing itself lets a menu ask whether any other menu is open.
			if (current == items[i].reference)
				continue;
			
			if (items[i].IsMenuOpen())
				return true;
		}
		
		return false;
	}
	
	public bool IsMenuOpen(MenuMask mask)
	{
		if(Time.timeScale == 0.0f) return true;
		
		for (int i = 0; i < items.Count; i++)
		{
			// Skips items whose flag is outside the mask, so a Journal|Map mask ignores an open
			// Inventory.
			if ((mask & items[i].flag) == 0)
				continue;

			if (items[i].IsMenuOpen())
				return true;
		}

		return false;
	}
	public void CloseAllMenus()
	{
		for(int i = 0; i < items.Count; i++)
		{
			if(items[i].IsMenuOpen())
			{
				items[i].CloseMenu();
			}
		}
	}
	private float lastMenuWasOpenTime = -1;
	
	/// <summary>
	/// Keeps the first open item in list order and closes every later open one; with Journal and
	/// Inventory both open, Inventory is closed.
	/// </summary>
	private void CloseInferior()
	{
		bool kept = false;
		for (int i = 0; i < items.Count; i++)
		{
			if (kept)
			{
				if (items[i].IsMenuOpen())
				{
					items[i].CloseMenu();
				}
			}
			else if (items[i].IsMenuOpen())
			{
				kept = true;
			}
		}
	}
	
	public bool GetWasMenuOpenJustNow()
	{
		// True for 0.1 s after the last frame that saw a menu open; if that frame was at 5.0, this
		// stays true until 5.1.
		return (Time.time < lastMenuWasOpenTime + 0.1f);
	}

	private Canvas _mCanv = null;
	private Canvas MainCanvas
	{
		get
		{
			if (!_mCanv)
			{
				// Looked up by name, and looked up again on each call until found.
				GameObject hud = GameObject.Find("ui_mainhud");
				if (hud) _mCanv = hud.GetComponent<Canvas>();
			}
			return _mCanv;
		}
	}
	
	private void Update()
	{
		CloseInferior();
		
		if (MainCanvas && MenuMgr.GetInstance())
		{
			// Uses camera space while a menu, the CRT effect or the safe screen is active, and
			// overlay otherwise.
			MainCanvas.renderMode = (IsMenuOpen() || MenuMgr.GetInstance().RetroCRT > 0 || Trigger_OperateSafe.IsSafeScreenOpen()) ? RenderMode.ScreenSpaceCamera : RenderMode.ScreenSpaceOverlay;
		}
		
		// Clearing here makes the checks below query the managers again, including menus just
		// closed above.
		for (int i = 0; i < items.Count; i++)
			items[i].ClearMenuOpenCache();
		
		if (DebugMgr.GetInstance())
		{
			if (DebugMgr.GetInstance().DebugInterfaceOpen)
			{
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
				return;
			}
			if (DebugMgr.GetInstance().ForceCursorVisible)
			{
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
				return;
			}
		}
		
		if (QuickReportMgr.GetInstance() && QuickReportMgr.GetInstance().IsReportingActive)
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			return;
		}
		
		if (IsMenuOpen())
		{
			// Feeds GetWasMenuOpenJustNow.
			lastMenuWasOpenTime = Time.time;
			for (int x = 0; x < items.Count; x++)
			{
				// Uses the cursor flag of the first open item; every registered item has it false,
				// so the cursor ends confined and hidden.
				if (items[x].IsMenuOpen())
				{
					Cursor.lockState = items[x].cursor ? CursorLockMode.None : CursorLockMode.Confined; // needs to be confined for dual-screen.
					Cursor.visible = items[x].cursor ? true : false;
					break;
				}
			}
		}
		else
		{
			Cursor.lockState = CursorLockMode.Confined;
			Cursor.visible = false;
		}
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		// Registration order sets the priority for CloseInferior and the cursor loop, from game
		// over first to inventory last.
		items.Add(new MenuItem(typeof(GameOverMgr), MenuMask.GameOver, false));
		items.Add(new MenuItem(typeof(FullMotionVideo), MenuMask.FMV, false));
		items.Add(new MenuItem(typeof(MenuMgr), MenuMask.MainMenu, false));
		items.Add(new MenuItem(typeof(JournalMgr), MenuMask.Journal, false));
		items.Add(new MenuItem(typeof(MapMgr), MenuMask.Map, false));
		items.Add(new MenuItem(typeof(Inventory), MenuMask.Inventory, false));
	}
}
