/*
 * Stores the hasPlaced flag of the ItemTrigger_PlaceItem on this object under the key "isPlaced"
 * and restores it on load. The field names differ between the data class and the component, so the
 * mapping lives only in Save and Load. Both expect the component on the same object and do not
 * check for null.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_PlaceItemState : System.Runtime.Serialization.ISerializable {
	public bool isPlaced;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_PlaceItemState(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		isPlaced = (bool)info.GetValue( "isPlaced",    typeof(bool) );
	}
	
	public SaveData_PlaceItemState() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "isPlaced",    isPlaced,  typeof(bool) );
	}
}

public class SavingInstance_PlaceItemState : SavingInstance_Base {

	public SavingInstance_PlaceItemState() {
	}

	override public string Save() {
		SaveData_PlaceItemState saveData = new SaveData_PlaceItemState();
		saveData.isPlaced = GetComponent<ItemTrigger_PlaceItem>().hasPlaced;
		return Serialize<SaveData_PlaceItemState>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_PlaceItemState loadData = Deserialize<SaveData_PlaceItemState>(data);
		GetComponent<ItemTrigger_PlaceItem>().hasPlaced = loadData.isPlaced;
	}
}
