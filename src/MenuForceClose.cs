using UnityEngine;

public class MenuForceClose : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Closes every menu each frame while enabled, so none stays open meanwhile.
        if (MenuStacking.GetInstance())
            MenuStacking.GetInstance().CloseAllMenus();
	}
}
