/*
 * Adapts this game to the quick-report manager. It disables movement-key menu navigation while
 * reporting and re-enables it afterwards. It also supplies the player position, a game-state label
 * and a save file for the report.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class QRMcompanion_Lucius2D : QuickReportMgr.QRMcompanionBase
{

	EvSysMovementKeyNavigation _movKeyNavi = null;
	EvSysMovementKeyNavigation CustomMovementKeyNavigation
	{
		get 
		{
			if (!_movKeyNavi)
			{
				_movKeyNavi = FindObjectOfType<EvSysMovementKeyNavigation>();
			}
			return _movKeyNavi;
		}
	}

	public override void DisableEventSending()
	{
		if (CustomMovementKeyNavigation)
		{
			CustomMovementKeyNavigation.enabled = false;
		}
	}

	public override void EnableEventSending()
	{
		if (CustomMovementKeyNavigation)
		{
			CustomMovementKeyNavigation.enabled = true;
		}
	}

	public override Vector3 PlayerPosition()
	{
		if (Movement.GetInstance())
			return Movement.GetInstance().transform.position;
		
		// Used when no player Movement exists.
		return Vector3.zero;
	}
	
	public override string GameState()
	{
		if (Movement.GetInstance() && SetupManager.GetInstance())
			return SetupManager.GetInstance().currentSetup.ToString();
		// Reported when no player Movement or no SetupManager exists.
		return "Main menu";
	}
	
	public override bool DoSavefile(string path)
	{
		if (SavingManager.GetInstance())
		{
			// Returns true once Save has been called; it does not check what Save produced.
			SavingManager.GetInstance().Save(path, "BUGREPORT SAVE FILE");
			return true;
		}
		return false;
	}
	
	public override Dictionary<string, string> GetAdditionalProperties()
	{
		// Adds no extra properties to the report.
		return null;
	}
}
