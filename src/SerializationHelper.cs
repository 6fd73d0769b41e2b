/*
 * Reads a named entry from a SerializationInfo. When the entry is missing, it returns a newly
 * created instance of the requested type instead, such as 0 for int or false for bool.
 */
using UnityEngine;
using System;

public static class SerializationHelper
{

    public static object TryGetValue(System.Runtime.Serialization.SerializationInfo info, string name, System.Type type)
    {
        try
        {
            return info.GetValue(name, type);
        }
        catch (System.Runtime.Serialization.SerializationException)
        {
            return Activator.CreateInstance(type);
        }
    }

}
