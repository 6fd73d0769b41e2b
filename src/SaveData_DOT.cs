/*
 * Holds the progress of a timed dialog: the current line index, all line keys, the delay until the
 * next line and an init flag. Lines are stored as a length plus one line_i entry each, and every
 * entry is required when reading.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveData_DOT : ISerializable
{
    public int curLine;
    public string[] lines;
    /// <summary>
    /// Seconds left until the next line, measured from the moment of saving rather than as an
    /// absolute game time.
    /// </summary>
    public float nextLineTime;
    public bool hasInited;

    public SaveData_DOT(SerializationInfo info, StreamingContext context)
    {
        curLine = (int)info.GetValue("curLine", typeof(int));
        nextLineTime = (float)info.GetValue("nextLineTime", typeof(float));
        lines = new string[(int)info.GetValue("lines_len", typeof(int))];
        for (int  i = 0; i < this.lines.Length; i++)
        {
            lines[i] = (string)info.GetValue("line_" + i, typeof(string));
        }

        hasInited = (bool)info.GetValue("hasInited", typeof(bool));

    }

    public SaveData_DOT()
    {

    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("curLine", curLine, typeof(int));
        info.AddValue("nextLineTime", nextLineTime, typeof(float));
        info.AddValue("lines_len", lines.Length, typeof(int));
        for (int i = 0; i < this.lines.Length; i++)
        {
            info.AddValue("line_" + i, lines[i], typeof(string));
            
        }
        info.AddValue("hasInited", hasInited, typeof(bool));

    }

}
