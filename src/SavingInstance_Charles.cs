/*
 * Saves CharlesAI's main state and a snapshot of each live cloud object. On load it replaces the
 * current clouds with respawned ones. Save reads each cloud's position and Euler angles from its
 * transform, and its target position, scale multiplier and death timer from its CloudArea. Load
 * sets the state, destroys and clears the existing cloud list, then calls SpawnSingleSplash once
 * per saved cloud.
 */
using UnityEngine;

public class SavingInstance_Charles : SavingInstance_Base
{
    public override string Save()
    {

        SaveData_Charles charles = new SaveData_Charles();
        charles.cloudlist.Clear();

        foreach (GameObject item in GetComponent<CharlesAI>().cloudList)
        {
            // Destroyed or null entries are skipped, so the saved count can be lower than the
            // list's length.
            if (item)
            {
                CloudObject co = new CloudObject();
                co.posx = item.transform.position.x;
                co.posy = item.transform.position.y;
                co.posz = item.transform.position.z;
                co.rotx = item.transform.eulerAngles.x;
                co.roty = item.transform.eulerAngles.y;
                co.rotz = item.transform.eulerAngles.z;

                CloudArea ca = item.GetComponent<CloudArea>();
                co.targetposx = ca.targetPos.x;
                co.targetposy = ca.targetPos.y;
                co.targetposz = ca.targetPos.z;
                co.scalemultiplier = ca.scalemultiplier;
                co.deathtimer = ca.deathtimer;


                charles.cloudlist.Add(co);
            }


        }
        charles.mystate = GetComponent<CharlesAI>().mystate;
        return Serialize<SaveData_Charles>(charles);
    }

    public override void Load(string data)
    {
        SaveData_Charles charles = Deserialize<SaveData_Charles>(data);
        Debug.Log("Changing Charles state from " + GetComponent<CharlesAI>().mystate + " to " + charles.mystate);
        GetComponent<CharlesAI>().mystate = charles.mystate;

        foreach (GameObject item in GetComponent<CharlesAI>().cloudList)
        {
            Destroy(item);
        }

        // Destroying the objects does not empty the list, so it is cleared before the new clouds
        // spawn.
        GetComponent<CharlesAI>().cloudList.Clear();

        int index = 0;
        foreach (CloudObject item in charles.cloudlist)
        {
            // Each call receives the cloud's position in the list and the total. With three saved
            // clouds the positions are 0, 1 and 2, each out of 3.
            GetComponent<CharlesAI>().SpawnSingleSplash(index++, charles.cloudlist.Count, new Vector3(item.posx, item.posy, item.posz), item.scalemultiplier, new Vector3(item.targetposx, item.targetposy, item.targetposz), item.deathtimer);
            Debug.Log("Spawning Clouds");
        }

    }
}
