/*
 * Shows splash images full screen one after another, each for its matching entry in timePerTex
 * seconds, optionally playing a clip, then loads the next scene in build order. Update advances
 * curFrame on timeout or Space release and OnGUI draws the current frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// shows a sequence of splash images, then loads the next scene
public class IntroMgr_depr : MonoBehaviour {
    public Texture[] splashImages;
    public float[] timePerTex;

    private int curFrame;
    private float currentStarted;

    public AudioClip introAudio;

    private void Start() {
        currentStarted = Time.time;
        if (introAudio) {
            GetComponent<AudioSource>().clip = introAudio;
            GetComponent<AudioSource>().Play();
        }
    }

    private void OnGUI() {
        if (curFrame < splashImages.Length) {
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), splashImages[curFrame], ScaleMode.ScaleToFit);
        }
    }

    private void Update() {
        // When timePerTex has fewer entries than splashImages, reaching an image without a time
        // ends the intro early.
        if (curFrame >= timePerTex.Length) {
            Debug.LogWarning("Texture times don't match with texture count so skipping to the end.");
            Finish();
            return;
        }
        // advance to the next image when its time is up
        if (Time.time >= currentStarted + timePerTex[curFrame]) {
            curFrame++;
            currentStarted = Time.time;
            if (curFrame >= splashImages.Length) {
                Finish();
                return;
            }
        }
        // Locked and hidden again every frame while the intro runs.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // space skips the current image
        if (Input.GetKeyUp(KeyCode.Space)) {
            // Skipping also restarts the timer, so the next image gets its full duration.
            curFrame++;
            currentStarted = Time.time;
            if (curFrame >= splashImages.Length) {
                Finish();
            }
        }
    }

    public void Finish() {
        // Loads the scene whose build index is one above the current one.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
