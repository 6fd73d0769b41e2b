/*
 * Destroys its game object as soon as the saving manager starts loading.
 */
using UnityEngine;

public class DestroyOnPreLoad : MonoBehaviour
{
    void Start()
    {
        SavingManager.GetInstance().OnStartedLoading += Kill;
    }

    public void Kill()
    {
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Unsubscribing here stops the loading event from calling Kill on a destroyed component.
        if (SavingManager.GetInstance())
        {
            SavingManager.GetInstance().OnStartedLoading -= Kill;
        }
    }
}
