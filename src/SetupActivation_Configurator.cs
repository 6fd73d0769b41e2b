using UnityEngine;

/// <summary>
/// The data of one setup (level state), on the setup's own object under SetupManager.
/// </summary>
public class SetupActivation_Configurator : MonoBehaviour {
	public EnvironmentSeasonSys.Season setupSeason = EnvironmentSeasonSys.Season.Normal;
	public AudioClip defaultMusicClip;
	public GameObject victimObject;
	[LocalizationField]
	public string setupGraphicalName = string.Empty;
	public int setupChapterIndex;
	// Fired with OnTrigger when the setup starts, but not when a load restores it.
	public GameObject[] startupTriggers = new GameObject[0];

	public string GetCurrentSetupSavename() {
		return gameObject.name;
	}
}
