using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// In-game issue capture. reportKey opens an overlay where the player describes the problem;
/// finishing (Send or Return) stores the description with the companion's player position, game
/// state, additional properties and a save file in a new folder under persistentDataPath/reports.
/// Cancel or reportKey again closes it (Escape is left to the menus). Key navigation is paused
/// through the companion while it is open.
/// </summary>
public class QuickReportMgr : MonoBehaviour
{
	/// <summary>
	/// The game-specific side of a report, found in the scene when the overlay opens.
	/// </summary>
	public abstract class QRMcompanionBase : MonoBehaviour
	{
		public abstract void DisableEventSending();
		public abstract void EnableEventSending();
		public abstract Vector3 PlayerPosition();
		public abstract string GameState();
		public abstract bool DoSavefile(string path);
		public abstract Dictionary<string, string> GetAdditionalProperties();
	}

	public KeyCode reportKey = KeyCode.F8;

	private static QuickReportMgr instance;
	private QRMcompanionBase companion;
	private string description = string.Empty;

	public bool IsReportingActive { get; private set; }

	public static QuickReportMgr GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	void Update()
	{
		if (!IsReportingActive)
		{
			if (Input.GetKeyDown(reportKey)) Open();
		}
		else if (Input.GetKeyDown(KeyCode.Return)) Finish();
		else if (Input.GetKeyDown(reportKey)) Close();
	}

	/// <summary>
	/// Without a companion in the scene there is no game state to report, so nothing opens.
	/// </summary>
	void Open()
	{
		companion = FindObjectOfType<QRMcompanionBase>();
		if (!companion) return;
		description = string.Empty;
		IsReportingActive = true;
		GUI.FocusControl("qrmDescription");
		companion.DisableEventSending();
	}

	void Close()
	{
		IsReportingActive = false;
		companion.EnableEventSending();
	}

	void Finish()
	{
		string dir = Application.persistentDataPath + "/reports/" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
		Directory.CreateDirectory(dir);
		List<string> lines = new List<string>();
		lines.Add("description: " + description);
		lines.Add("position: " + companion.PlayerPosition());
		lines.Add("state: " + companion.GameState());
		lines.Add("savefile: " + (companion.DoSavefile(dir + "/report.sav") ? "report.sav" : "none"));
		Dictionary<string, string> props = companion.GetAdditionalProperties();
		if (props != null)
		{
			foreach (KeyValuePair<string, string> p in props) lines.Add(p.Key + ": " + p.Value);
		}
		File.WriteAllLines(dir + "/report.txt", lines.ToArray());
		Debug.Log("Quick report stored in " + dir);
		Close();
	}

	public void DrawGraphics()
	{
		if (!IsReportingActive) return;
		GUILayout.BeginArea(new Rect(20, 20, Screen.width - 40, 160));
		GUILayout.Label("Quick report (" + companion.GameState() + ", " + companion.PlayerPosition() + "): describe the issue");
		GUI.SetNextControlName("qrmDescription");
		description = GUILayout.TextField(description);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Send")) Finish();
		if (GUILayout.Button("Cancel")) Close();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
