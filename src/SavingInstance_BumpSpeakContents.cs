/*
 * Copies every topic of the object's BumpSpeak into a SaveData_BS record, with its read, type and
 * interrupt flags, together with the current topic index and the multi-conversation flag. Load
 * rebuilds the topic list from such a record. Each topic goes into a new Topic built from its key
 * and lines rather than being stored by reference.
 */
using UnityEngine;

public class SavingInstance_BumpSpeakContents : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_BS data = new SaveData_BS();
        BumpSpeak bs = GetComponent<BumpSpeak>();
        data.tops = new BumpSpeak.Topic[bs.topics.Count];
        for (int i = 0; i < bs.topics.Count; i++)
        {
            data.tops[i] = new BumpSpeak.Topic(bs.topics[i].key, bs.topics[i].lines);
            data.tops[i].hasReadTopic = bs.topics[i].hasReadTopic;
            data.tops[i].type = bs.topics[i].type;
            data.tops[i].topicIsInterruptive = bs.topics[i].topicIsInterruptive;
        }

        data.topicIndex = bs.topicIndex;
        data.multiConvo = bs.triggerMultiConvoNextIfAvailable;

        return Serialize<SaveData_BS>(data);
    }

    public override void Load(string data)
    {
        SaveData_BS newdata = Deserialize<SaveData_BS>(data);
        BumpSpeak bs = GetComponent<BumpSpeak>();

        // Existing topics are cleared first, so the loaded list replaces them rather than
        // extending them. Topics are then added through AddTopic in their saved order.
        bs.topics.Clear();
        for (int i = 0; i < newdata.tops.Length; i++)
        {
            BumpSpeak.Topic topic = new BumpSpeak.Topic(newdata.tops[i].key, newdata.tops[i].lines);
            topic.hasReadTopic = newdata.tops[i].hasReadTopic;
            topic.type = newdata.tops[i].type;
            topic.topicIsInterruptive = newdata.tops[i].topicIsInterruptive;
            bs.AddTopic(topic);
        }

        // The index is restored after the topics and is not checked against the new topic count.
        bs.topicIndex = newdata.topicIndex;
        bs.triggerMultiConvoNextIfAvailable = newdata.multiConvo;
    }
}
