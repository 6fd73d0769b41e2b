/*
 * Records the name of this object's parent and, on load, moves the object under a child of its
 * grandparent with that name. The lookup is made in the current grandparent, so the object must
 * have both a parent and a grandparent at save and at load time.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_ParentRef : System.Runtime.Serialization.ISerializable {
	public string parentName;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_ParentRef(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		parentName = (string)info.GetValue( "parentName",    typeof(string) );
	}
	
	public SaveData_ParentRef() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "parentName",    parentName,  typeof(string) );
	}
}

public class SavingInstance_ParentRef : SavingInstance_Base {

	public SavingInstance_ParentRef() {
	}

	override public string Save() {
		SaveData_ParentRef saveData = new SaveData_ParentRef();
		saveData.parentName = transform.parent.gameObject.name;
		return Serialize<SaveData_ParentRef>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_ParentRef loadData = Deserialize<SaveData_ParentRef>(data);
		string pName = loadData.parentName;
		Transform newParent = transform.parent.parent.Find(pName);
		// When the grandparent has no child with that name, an empty GameObject of that name is
		// created under the grandparent, so Load always ends with a parent of the saved name.
		if (newParent == null) {
			GameObject parentObject = new GameObject(pName);
			parentObject.transform.parent = transform.parent.parent;
			newParent = parentObject.transform;
		}
		transform.parent = newParent;
	}
}
