/*
 * Flattens a BumpSpeak topic list, the current topic index and a multi-conversation flag into
 * named SerializationInfo entries, and rebuilds them when loading. Each topic i is stored as a
 * line count, a key, one string per line (named from i and the line index j) and three per-topic
 * flags. The reading constructor treats the flags, the topic index and the multi-conversation
 * value as optional. A save written without them still loads, using defaults.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_BS : ISerializable
{
    public BumpSpeak.Topic[] tops;
    public int topicIndex;
    public bool multiConvo;

    public SaveData_BS(SerializationInfo info, StreamingContext context)
    {
        // The topic count and each topic's key and lines are required: a missing entry throws
        // SerializationException out of the constructor. Example: two topics with 3 lines and 1
        // line read tops0_0 to tops0_2, then tops1_0.
        tops = new BumpSpeak.Topic[(int)info.GetValue("tops_Count", typeof(int))];
        for (int i = 0; i < tops.Length; i++)
        {
            tops[i] = new BumpSpeak.Topic();
            tops[i].key = (string)info.GetValue("tops" + i + "_Key", typeof(string));
            tops[i].lines = new string[(int)info.GetValue("tops" + i + "_Count", typeof(int))];
            for (int j = 0; j < tops[i].lines.Length; j++)
            {
                tops[i].lines[j] = (string)info.GetValue("tops" + i + "_" + j, typeof(string));
            }

            // One try covers all three flags. The first missing entry therefore leaves it, and
            // every flag after it, at whatever new Topic() set.
            try
            {
                tops[i].hasReadTopic = (bool)info.GetValue("tops" + i + "_hasRead", typeof(bool));
                tops[i].type = (BumpSpeak.Topic.TopicType)(int)info.GetValue("tops" + i + "_type", typeof(int));
                tops[i].topicIsInterruptive = (bool)info.GetValue("tops" + i + "_interrupt", typeof(bool));
            } catch (SerializationException)
            {
                Debug.Log("Defaulting data since no previous save data");
                
            }

        }

        // Entries are looked up by name, so reading them in a different order than GetObjectData
        // wrote them is fine.
        try
        {
            this.topicIndex = (int) info.GetValue("topicIndex", typeof(int));
        } catch (SerializationException)
        {
            Debug.Log("Defaulting topic index since no data");
            // A missing topic index falls back to 0.
            this.topicIndex = 0;
        }

        try
        {
            multiConvo = (bool) info.GetValue("multiConvo", typeof(bool));
        } catch (SerializationException)
        {
            Debug.Log("Defaulting multi conversation allowance since no previous data");
            // A missing multi-conversation flag falls back to true, not false.
            multiConvo = true;
        }

    }

    public SaveData_BS()
    {

    }


    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("tops_Count", tops.Length, typeof(int));
        for (int i = 0; i < tops.Length; i++)
        {
            info.AddValue("tops" + i + "_Count", tops[i].lines.Length, typeof(int));
            info.AddValue("tops" + i + "_Key", tops[i].key, typeof(string));
            for (int j = 0; j < tops[i].lines.Length; j++)
            {
                info.AddValue("tops" + i + "_" + j, tops[i].lines[j], typeof(string));
            }

            info.AddValue("tops" + i + "_hasRead", tops[i].hasReadTopic, typeof(bool));
            info.AddValue("tops" + i + "_type", (int)tops[i].type, typeof(int));
            info.AddValue("tops" + i + "_interrupt", tops[i].topicIsInterruptive, typeof(bool));
        }

        info.AddValue("topicIndex", topicIndex, typeof(int));
        info.AddValue("multiConvo", multiConvo, typeof(bool));
    }
}
