/*
 * Destroys its game object once the saving manager finishes loading, then unsubscribes from that
 * event.
 */
using UnityEngine;

public class DestroyOnLoad : MonoBehaviour {

    void Start() {
        SavingManager.GetInstance().OnLoaded += Del;
    }

    void Del() {
        if (this && gameObject) {
            Destroy(gameObject);
        }
        SavingManager.GetInstance().OnLoaded -= Del;
    }
}
