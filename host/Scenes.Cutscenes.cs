// The game scene's cutscene player: FullMotionVideo with its video frame and background, hidden until a movie plays.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static FullMotionVideo AddFullMotionVideo(GameObject go)
    {
        var fmv = go.AddComponent<FullMotionVideo>();
        fmv.m_videoFrame = new GameObject("videoFrame").AddComponent<RawImage>();
        fmv.m_videoFrame.transform.SetParent(go.transform, false);
        fmv.m_videoFrame.gameObject.SetActive(false);
        fmv.background = new GameObject("background");
        fmv.background.transform.SetParent(go.transform, false);
        fmv.background.SetActive(false);
        return fmv;
    }
}
