using UnityEngine;

//For item types (like InventoryItem, WeaponItem, etc.)
public class ItemTypeFieldAttribute : PropertyAttribute
{ 
	/// <summary>
	/// Marker attribute that carries no data.
	/// </summary>
	public ItemTypeFieldAttribute() { }
}
