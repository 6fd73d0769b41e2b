/*
 * Holds one serializable input binding: a name, a key ID, arrays of key codes, axis names and
 * axis-direction flags, plus a key state that is kept out of serialization. CopyFrom fills the
 * fields from another button, and Equals and GetHashCode give value equality over the same fields
 * that CopyFrom copies.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

[System.Serializable]
public class CustomButton
{
    public string name;
    [LocalizationField]
    public string keyID;
    public KeyCode[] bcode;
    public string[] axis;
    public bool[] axisSidePositive;

    [System.NonSerialized]
    public KeyState currentState = KeyState.Up;

    /// <summary>
    /// Allocates fresh arrays sized to the source, so later edits to either button's arrays do not
    /// reach the other; currentState is left unchanged.
    /// </summary>
    public void CopyFrom(CustomButton btn)
    {
        name = btn.name;
        keyID = btn.keyID;
        bcode = new KeyCode[btn.bcode.Length];
        for (int t = 0; t < btn.bcode.Length; t++)
        {
            bcode[t] = btn.bcode[t];
        }
        axis = new string[btn.axis.Length];
        for (int t = 0; t < btn.axis.Length; t++)
        {
            axis[t] = btn.axis[t];
        }
        axisSidePositive = new bool[btn.axisSidePositive.Length];
        for (int t = 0; t < btn.axisSidePositive.Length; t++)
        {
            axisSidePositive[t] = btn.axisSidePositive[t];
        }
    }

    public override bool Equals(object other)
    {
        if (other == null)
            return false;
        CustomButton cb = other as CustomButton;
        if (cb == null)
            return false;
        if (!name.Equals(cb.name))
            return false;
        if (!keyID.Equals(cb.keyID))
            return false;
        // SequenceEqual compares element by element in order, so the same keys listed in a
        // different order count as unequal.
        if(!bcode.SequenceEqual(cb.bcode))
            return false;
        if (!axis.SequenceEqual(cb.axis))
            return false;
        if (!axisSidePositive.SequenceEqual(cb.axisSidePositive))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        // Buttons that are equal under Equals share name, keyID and all three array lengths, so
        // every term here matches and they get the same hash.
        int hash = 13;
        hash = hash * 7 + name.GetHashCode();
        // Arrays count by their lengths, as Equals compares their contents.
        hash = hash * 7 + bcode.Length;
        hash = hash * 7 + keyID.GetHashCode();
        hash = hash * 7 + axis.Length;
        hash = hash * 7 + axisSidePositive.Length;
        return hash;
    }

    public enum KeyState { Down, Up, JustDown, JustUp}
}
