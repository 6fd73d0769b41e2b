/*
 * Each frame, deactivates its game object once the assigned message reports being terminated.
 */
using UnityEngine;

public class DisableByMsgTerminate : MonoBehaviour
{
    public MessageMgr.Message msgObject;
    public bool allowOverride = false;

    // Update is called once per frame
    void Update()
    {
        // With no message assigned, the object stays active.
        if (msgObject != null && msgObject.Terminated)
        {
            gameObject.SetActive(false);
        }
    }
}
