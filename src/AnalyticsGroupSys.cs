/*
 * Chooses the analytics group label: "DEV" in the editor or for Steam users whose ID matches a
 * listed entry, otherwise "NORMAL".
 */
using UnityEngine;
using Steamworks;

public static class AnalyticsGroupSys{
	static string[] blacklistSteamID = {
		"76561190000000001",
		"76561190000000002",
		"76561190000000003",
		"76561190000000004",
		"76561190000000005",
		"76561190000000006",
	};

	public static string GetAnalyticsGroupName(){
		if(Application.isEditor){
			return "DEV";
		}

		// The ID list is checked only when Steam is initialized, so an outside-editor run without
		// Steam always reports NORMAL.
		if(SteamManager.Initialized){
			string steamId = SteamUser.GetSteamID().ToString();

			for(int i = 0; i < blacklistSteamID.Length; i++){
				if(blacklistSteamID[i].Equals(steamId)){
				    return "DEV";
				}
			}
		}

		return "NORMAL";
	}
}
