using UnityEngine;

public class MapSectionContainer : MonoBehaviour {
    /// <summary>
    /// Only stores an area reference; Update has no per-frame behaviour.
    /// </summary>
    public Area_Base area;
    
	// Update is called once per frame
	void Update () {
	}
}
