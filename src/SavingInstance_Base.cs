/*
 * Abstract MonoBehaviour base for per-object savers. Each subclass turns its component state into
 * a string in Save and applies such a string in Load. The shared helpers write an ISerializable
 * record into memory with BinaryFormatter and encode the bytes as Base64, then reverse that when
 * loading. Type names are resolved through VersionDeserializationBinder.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using System.Runtime.Serialization;

public abstract class SavingInstance_Base : MonoBehaviour
{

    public string unique_id = string.Empty;

    public abstract string Save();
    public abstract void Load(string data);

    public string Serialize<T>(T dataObject) where T : ISerializable
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new VersionDeserializationBinder();

        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, dataObject);
        byte[] data = ms.ToArray();


        return Convert.ToBase64String(data);
    }

    public T Deserialize<T>(string data) where T : ISerializable
    {

        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new VersionDeserializationBinder();

        MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));

        ms.Seek(0, SeekOrigin.Begin);
        // The cast throws InvalidCastException if the string holds a record of a different type
        // than T.
        return (T)bf.Deserialize(ms);
    }

    /// <summary>
    /// Does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void HandleNoData()
    {

    }
}
