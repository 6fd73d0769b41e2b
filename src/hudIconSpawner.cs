using UnityEngine;

/// <summary>
/// Spawns HUD icons over world transforms: power-use icons over the player, state indicators and
/// new-lines markers over NPCs. Each icon is a UI prefab with an Image and a HUDtrackingSys; callers
/// destroy the icons they keep, the others remove themselves.
/// </summary>
public class hudIconSpawner : MonoBehaviour {
	public enum SpawnType {
		NewLines,
		NewLinesChore,
		PowerCombustion,
		PowerMindWipe,
		PowerMindControl,
		PowerTelekinesis,
		MindControlledIndicator,
		MindWipedIndicator,
		AlertIndicator
	}

	/// <summary>
	/// One prefab per SpawnType, in the enum's order. Icons are placed under this object, which sits
	/// on the HUD canvas.
	/// </summary>
	public GameObject[] iconPrefabs;

	static hudIconSpawner instance;

	void Awake() {
		instance = this;
	}

	public static hudIconSpawner GetInstance() {
		return instance;
	}

	protected virtual void OnDestroy() {
		if (instance == this) instance = null;
	}

	public GameObject Spawn(Transform target, SpawnType type) {
		GameObject icon = Instantiate(iconPrefabs[(int)type]);
		icon.transform.SetParent(transform);
		icon.GetComponent<HUDtrackingSys>().SetParent(target);
		return icon;
	}
}
