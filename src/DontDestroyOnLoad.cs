using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Makes an object persist through a single scene switch, useful for that annoying load in music
/// The object destroys itself once the scene with build index 1 is active
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
    void Start()
    {
        // The in-game music is muted while this object plays its own load-in music.
        InGameMusicSys.GetInstance().isMuted = true;
        // DontDestroyOnLoad works only on root objects, so the parent is detached first.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // assuming gameplay level is build index 1, always stop existing if we're past the overworld...
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            Destroy(gameObject);
        }
    }
}
