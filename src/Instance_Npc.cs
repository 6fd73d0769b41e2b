/*
 * Saves an NPC's Route state: the name of its current floor, its waypoint index, the name of its
 * waypoint container, the remaining pause time and two behaviour flags. Object references are
 * stored by name and found again on load, the floor as a child of the StaticRoomBinding instance
 * and the container among all WaypointData objects in the scene. The pause is stored relative to
 * Time.time so it resumes with the same time left.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_Npc : System.Runtime.Serialization.ISerializable {
	public int wp_index;
	public string wp_container_name;
	public string current_floor;
	public float pauseLeft;
	public bool freezePlay;
	public bool usePathfind;

	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_Npc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		wp_container_name = (string)info.GetValue( "wp_container_name",    typeof(string) );
		wp_index = (int)info.GetValue( "wp_index", typeof(int) );
		current_floor = (string)info.GetValue( "current_floor", typeof(string) );
		pauseLeft = (float)info.GetValue( "pauseLeft", typeof(float) );
		freezePlay = (bool)info.GetValue( "freezePlay", typeof(bool) );
		// usePathfind is read inside a try block because saves written without that key make
		// GetValue throw SerializationException; such saves fall back to false.
		try {
			usePathfind = (bool)info.GetValue( "usePathfind", typeof(bool) );
		}
		catch(System.Runtime.Serialization.SerializationException) {
			Debug.Log("Loaded old savefile so defaulting usePathfind");
			usePathfind = false;
		}
	}
	
	public SaveData_Npc() {
	}
	
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "wp_container_name",    wp_container_name,  typeof(string) );
		info.AddValue( "wp_index",    wp_index,  typeof(int) );
		info.AddValue( "current_floor",    current_floor,  typeof(string) );
		info.AddValue( "pauseLeft",    pauseLeft,  typeof(float) );
		info.AddValue( "freezePlay",    freezePlay,  typeof(bool) );
		info.AddValue( "usePathfind",     usePathfind,  typeof(bool) );
	}
}

public class SavingInstance_Npc : SavingInstance_Base {

	public SavingInstance_Npc() {
	}

	override public string Save() {
		SaveData_Npc saveData = new SaveData_Npc();
		Route route = GetComponent<Route>();
		if(!route.currentFloor) {
			saveData.current_floor = string.Empty;
			Debug.LogWarning(this + " failed to save the NPC floor. Setup: " + SetupManager.GetInstance().currentSetup, this);
		}
		else {
			saveData.current_floor = route.currentFloor.name;
		}
		saveData.wp_index = route.currentWaypoint;
		if(route.waypointsContainer) {
			saveData.wp_container_name = route.waypointsContainer.gameObject.name;
		}
		// Stored as time remaining rather than an absolute time: pauseEnd 105 at Time.time 100
		// saves 5, and a Load at Time.time 20 then sets pauseEnd to 25.
		saveData.pauseLeft = route.pauseEnd - Time.time;
		saveData.freezePlay = route.playWithWorldFreeze;
		saveData.usePathfind = route.usePathfindingIfAvailable;
		return Serialize<SaveData_Npc>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_Npc loadData = Deserialize<SaveData_Npc>(data);
		Route route = GetComponent<Route>();
		// If no child matches the saved name, currentFloor keeps its previous value and only a
		// warning is logged.
		Transform floor = StaticRoomBinding.GetInstance().transform.Find(loadData.current_floor);
		if(floor) {
			route.currentFloor = floor.gameObject;
		}
		else {
			Debug.LogWarning(this + " failed to load the NPC floor.", this);
		}
		route.currentWaypoint = loadData.wp_index;
		WaypointData[] wpData = FindObjectsOfType<WaypointData>();
		// The container is reset to null first, so if no WaypointData has the saved name the route
		// ends up with none; with duplicate names the first one found wins.
		route.waypointsContainer = null;
		for(int i=0; i < wpData.Length; i++) {
			if(wpData[i].gameObject.name == loadData.wp_container_name) {
				route.waypointsContainer = wpData[i];
				break;
			}
		}
		route.pauseEnd = Time.time + loadData.pauseLeft;
		route.playWithWorldFreeze = loadData.freezePlay;
		route.usePathfindingIfAvailable = loadData.usePathfind;
	}
}
