using UnityEngine;

//Custom attribute class. lets you make a BitMaskAttribute for any other type.
public class BitMaskAttribute : PropertyAttribute
{
	public System.Type propType;
	/// <summary>
	/// Type whose values the masked field's drawer uses.
	/// </summary>
	public BitMaskAttribute(System.Type aType)
	{
		propType = aType;
	}
}
