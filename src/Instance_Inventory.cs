/*
 * Saves an Inventory as its holstered index plus a list of item type names, and rebuilds it by
 * creating one new item per stored name. Save records each item's runtime type name. Load clears
 * the inventory, resolves every name back to a type that must be a concrete Inventory_Item,
 * creates it with its parameterless constructor, then refreshes the UI. Items come back as fresh
 * instances, so only their type survives a save.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_Inventory : System.Runtime.Serialization.ISerializable {
	public List<string> itemList;
	public int holsterIndex;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_Inventory(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		holsterIndex = (int)info.GetValue( "holsterIndex",    typeof(int) );
		// The count is read first and the entries follow as item_0, item_1 and so on; for three
		// items the keys are count=3, item_0, item_1, item_2.
		int count = (int)info.GetValue( "count",    typeof(int) );
		itemList = new List<string>();
		for(int i=0; i < count; i++) {
			itemList.Add( (string)info.GetValue( "item_" + i,    typeof(string) ));
		}
	}
	
	public SaveData_Inventory() {
	}
	
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "holsterIndex",    holsterIndex,  typeof(int) );
		info.AddValue( "count",    itemList.Count,  typeof(int) );
		for(int i=0; i < itemList.Count; i++) {
			info.AddValue( "item_" + i,    itemList[i],  typeof(string) );
		}
	}
}

public class SavingInstance_Inventory : SavingInstance_Base {

	public SavingInstance_Inventory() {
	}

	override public string Save() {
		SaveData_Inventory saveData = new SaveData_Inventory();
		Inventory inv = GetComponent<Inventory>();
		saveData.holsterIndex = inv.HolsteredItem;
		saveData.itemList = new List<string>();
		for(int i=0; i < inv.inventory.Count; i++) {
			// Type.ToString gives the full type name, which is the form Type.GetType in
			// ResolveItemType looks up again.
			saveData.itemList.Add(inv.inventory[i].GetType().ToString());
		}
		return Serialize<SaveData_Inventory>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_Inventory loadData = Deserialize<SaveData_Inventory>(data);
		Inventory inv = GetComponent<Inventory>();
		inv.HolsteredItem = loadData.holsterIndex;
		inv.inventory.Clear ();
		for(int i=0; i < loadData.itemList.Count; i++) {
			inv.inventory.Add( (Inventory_Item) System.Activator.CreateInstance( ResolveItemType( loadData.itemList[i] ) ) );
		}
		inv.RefreshUI();
	}

	/// <summary>
	/// Throws SerializationException when the name does not resolve, names an abstract type, or
	/// names a type not derived from Inventory_Item, so Load stops before adding an item it cannot
	/// build.
	/// </summary>
	private static System.Type ResolveItemType(string typeName) {
		System.Type t = System.Type.GetType( typeName );
		if(t == null || t.IsAbstract || !typeof(Inventory_Item).IsAssignableFrom(t)) {
			throw new System.Runtime.Serialization.SerializationException("Unknown inventory item type: " + typeName);
		}
		return t;
	}
}
