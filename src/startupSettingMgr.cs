/*
 * At startup, notes whether analytics were set. When Steam's language differs from the one last
 * seen, it maps that language to a code in PlayerPrefs. It then loads, saves and applies the
 * options. Holding Backspace forces a 640x480 windowed resolution.
 */
using UnityEngine;
using System.Collections.Generic;

using Steamworks;

public class startupSettingMgr : MonoBehaviour {
	MenuMgr.OptionsDataContainer optionsData = new MenuMgr.OptionsDataContainer ();
	public bool hasSetAnalytics = false;

	void ResetAll(){
		PlayerPrefs.DeleteAll ();
	}

	void Start () {

		hasSetAnalytics = PlayerPrefs.HasKey ("set_analytics");

		if (SteamManager.Initialized) {
			string gameLanguage = SteamApps.GetCurrentGameLanguage();
			bool shouldUpdateLanguage = false;
			// set_lang is overwritten only when Steam's language changes, so a language chosen in
			// game survives later launches.
			if (PlayerPrefs.HasKey ("SteamworksLanguage")) {
				string differenceDetection = PlayerPrefs.GetString ("SteamworksLanguage", string.Empty);
				if (differenceDetection != gameLanguage) {
					shouldUpdateLanguage = true;
				}
			} else
				shouldUpdateLanguage = true;
			
			if (shouldUpdateLanguage) {
				Dictionary<string, string> decode = new Dictionary<string, string>();
				decode.Add ("english", 	"en");
				decode.Add ("german", 	"de");
				decode.Add ("french", 	"fr");
				decode.Add ("spanish",	"es");
				decode.Add ("russian",	"ru");

				// An unmapped language leaves both keys unchanged, so the lookup repeats on every
				// launch.
				if (decode.ContainsKey (gameLanguage)) {
					Debug.Log ("Autoset language from Steam: " + gameLanguage);
					PlayerPrefs.SetString ("set_lang", decode [gameLanguage]);
					PlayerPrefs.SetString ("SteamworksLanguage", gameLanguage);
				} else {
					Debug.Log ("Couldn't autoset language from Steam: " + gameLanguage);
				}
			}
		}

		optionsData.Retrieve ();
		optionsData.Save ();
		optionsData.Apply (false);

	}

	void Update () {
		if (Input.GetKey (KeyCode.Backspace)) {
			Screen.SetResolution (640, 480, false);
		}
	}
}
