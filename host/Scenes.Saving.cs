// The game scene's saving and level flow: the save manager, and SetupManager with one child per setup (level state), each with its configurator, and
// the save of the current setup.
using UnityEngine;

public static partial class Scenes
{
    public static SavingManager AddSavingManager(GameObject go) { return go.AddComponent<SavingManager>(); }

    /// <summary>SetupManager under parent with the setups as inactive children (chapter by order, a blank music clip each) and the save of the current setup.</summary>
    public static SetupManager AddSetups(Transform parent)
    {
        var go = new GameObject("SetupManager");
        go.transform.SetParent(parent, false);
        for (int i = 0; i < SetupNames.Length; i++)
        {
            var s = new GameObject(SetupNames[i]);
            s.transform.SetParent(go.transform, false);
            var conf = s.AddComponent<SetupActivation_Configurator>();
            conf.setupChapterIndex = i;
            conf.defaultMusicClip = new AudioClip { name = "music_" + SetupNames[i] };
            s.SetActive(false);
        }
        go.AddComponent<SavingInstance_SetupState>().unique_id = "SetupManager";
        return go.AddComponent<SetupManager>();
    }

    /// <summary>The player's saved state: position, inventory, allowed features (after AddPowers), tricycle and footsteps.</summary>
    public static void AddPlayerSaving(GameObject player)
    {
        player.AddComponent<SavingInstance_Position>().unique_id = "player_position";
        player.AddComponent<SavingInstance_Inventory>().unique_id = "player_inventory";
        player.AddComponent<SavingInstance_AllowedFeatures>().unique_id = "player_features";
        player.AddComponent<SavingInstance_TricycleState>().unique_id = "player_tricycle";
        player.AddComponent<SavingInstance_Footsteps>().unique_id = "player_footsteps";
    }
}
