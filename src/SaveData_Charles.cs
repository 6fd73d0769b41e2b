/*
 * Defines a field-by-field snapshot of one cloud, and a save record that pairs a CharlesAI main
 * state with a list of those snapshots. The state is stored as its enum's int value. The list is
 * stored as a count plus one entry per cloud, and each entry is a whole CloudObject that the
 * formatter serializes through its fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class CloudObject
{
    //position
    public float posx;
    public float posy;
    public float posz;
    //rotation
    public float rotx;
    public float roty;
    public float rotz;

    public float targetposx;
    public float targetposy;
    public float targetposz;
    public float scalemultiplier;
    public float deathtimer;
    public CloudObject()
	{
    }

    private void Init()
    {
    }
}

[System.Serializable]
public class SaveData_Charles : ISerializable
{
    public CharlesAI.MainStates mystate;
    public List<CloudObject> cloudlist = new List<CloudObject>();

    public SaveData_Charles(SerializationInfo info, StreamingContext context)
    {
		mystate = (CharlesAI.MainStates)(int)info.GetValue("mystate", typeof(int));
        int cloudsCount = (int)info.GetValue("cloudlist_Count", typeof(int));

        cloudlist.Clear();
        for (int i = 0; i < cloudsCount; i++)
        {
            CloudObject clo = new CloudObject();
            // An entry must exist for every index from 0 to count-1. The CloudObject created just
            // before is discarded in favour of the deserialized one.
            clo = (CloudObject)info.GetValue("cloudobject" + i, typeof(CloudObject));
                cloudlist.Add(clo);
            
        }
    }

    public SaveData_Charles()
    {

    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("mystate", (int)mystate, typeof(int));
        // The count written here tells the reading constructor how many cloudobjectN entries to
        // expect.
        info.AddValue("cloudlist_Count", cloudlist.ToArray().Length, typeof(int));

        for (int i = 0; i < cloudlist.ToArray().Length; i++)
        {
                info.AddValue("cloudobject" + i, cloudlist[i]);
        }


    }
}
