/*
 * Darkens the screen for night by rendering two hidden cameras into screen-sized render textures
 * and blending them over the frame in a post-process pass. Activate builds the textures and
 * cameras, cloning Camera.main and restricting each clone to one layer mask. Disable destroys
 * them. Update recreates both textures when the screen size changes and shows the night mask
 * canvas only while enabled. OnRenderImage renders both cameras by hand each frame and blits the
 * frame through a shader material that takes the lightmap, the shadow texture, a darkness alpha
 * and a threshold.
 */
using UnityEngine;

public class RTT_NightMgr : MonoBehaviour
{
    // Runtime
    Camera nightLightmapCam;
    /// <summary>
    /// Both cameras are kept disabled, so they draw only when OnRenderImage calls Render on them.
    /// </summary>
    Camera nightShadowCam;
    RenderTexture lightmap;
    RenderTexture shadowTex;
    bool isEnabled;
    public LayerMask nightlightLayer;
    public LayerMask shadowLayer;
    Material ppMat;

    public Canvas uiNightmaskCanvas;
    public Material nightLightMat;

    /// <summary>
    /// OnRenderImage overwrites this and threshold every frame whenever a MenuMgr instance exists.
    /// </summary>
    public float nightDarkness = 0.5f;
    public float threshold = 1.0f;
    public float night_retro_post_threshold = 0.75f;
    public float night_retro_addi_threshold = 0.2f;
    public bool IsEnabled { get { return isEnabled; } }

    //---- instance
    // static ref
    private static RTT_NightMgr instance;

    // awake
    void Awake()
    {
        // The most recent Awake wins, so only one manager is reachable through GetInstance.
        instance = this;
    }

    public static RTT_NightMgr GetInstance()
    {
        return instance;
    }

    virtual protected void OnDestroy()
    {
        // The reference is cleared only if it still points here, so a newer manager that has
        // already registered keeps its place.
        if (instance == this)
            instance = null;
    }

    void Update()
    {
        if (isEnabled &&
            lightmap)
        {
            // Only the lightmap's size is compared; shadowTex is recreated alongside it on the
            // assumption that both always share one size.
            if (Screen.width != lightmap.width ||
                Screen.height != lightmap.height)
            {
                // clear
                lightmap.Release();
                Destroy(lightmap);

                // recreate
                lightmap = new RenderTexture(Screen.width,
                                        Screen.height,
                                        0);
                lightmap.Create();
                // The camera would keep drawing into the destroyed texture if it were not
                // re-pointed.
                nightLightmapCam.targetTexture = lightmap;

                // clear
                shadowTex.Release();
                Destroy(shadowTex);

                // recreate
                shadowTex = new RenderTexture(Screen.width,
                                        Screen.height,
                                        0);
                shadowTex.Create();
                nightShadowCam.targetTexture = shadowTex;
            }
        }

        if (uiNightmaskCanvas)
            uiNightmaskCanvas.gameObject.SetActive(isEnabled);
    }

    public void Activate()
    {
        // lightmap rendertexture
        if (!lightmap ||
            !lightmap.IsCreated())
        {
            lightmap = new RenderTexture(Screen.width,
                                    Screen.height,
                                    0);
            lightmap.Create();
        }

        // shadow map
        if (!shadowTex ||
            !shadowTex.IsCreated())
        {
            shadowTex = new RenderTexture(Screen.width,
                                    Screen.height,
                                    0);
            shadowTex.Create();
        }

        // prepare nightlight camera
        if (!nightLightmapCam)
        {
            GameObject go = new GameObject("Night lightmap camera");
            go.transform.parent = transform;

            nightLightmapCam = go.AddComponent<Camera>();
            // CopyFrom takes the main camera's position and projection; the culling mask then
            // limits the clone to the night light layer.
            nightLightmapCam.CopyFrom(Camera.main);
            nightLightmapCam.cullingMask = (int)nightlightLayer;
            nightLightmapCam.targetTexture = lightmap;
            nightLightmapCam.enabled = false;

            // The canvas is drawn by the lightmap camera, so its contents land in the lightmap
            // instead of on screen.
            if (uiNightmaskCanvas)
                uiNightmaskCanvas.worldCamera = nightLightmapCam;
        }

        // prepare shadow camera
        if (!nightShadowCam)
        {
            GameObject go = new GameObject("Night shadow camera");
            go.transform.parent = transform;

            nightShadowCam = go.AddComponent<Camera>();
            nightShadowCam.CopyFrom(Camera.main);
            nightShadowCam.cullingMask = (int)shadowLayer;
            nightShadowCam.targetTexture = shadowTex;
            nightShadowCam.enabled = false;
        }

        // done
        isEnabled = true;
    }

    public void Disable()
    {
        if (nightLightmapCam)
            Destroy(nightLightmapCam.gameObject);

        if (lightmap)
        {
            lightmap.Release();
            Destroy(lightmap);
        }

        if (shadowTex)
        {
            shadowTex.Release();
            Destroy(shadowTex);
        }

        if (nightShadowCam)
            Destroy(nightShadowCam.gameObject);

        // Dropped at once, so an Activate in the same frame makes new cameras.
        nightLightmapCam = null;
        nightShadowCam = null;
        isEnabled = false;
    }

    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        // The frame passes through unchanged while the effect is off or while a video, still frame
        // or fullscreen message covers the screen.
        if (!isEnabled || !nightLightmapCam || !lightmap ||
            MenuStacking.GetInstance().IsMenuOpen(FullMotionVideo.GetInstance())
         || FullMotionVideo.GetInstance().IsStillFrameDisplayOpen()
         || MessageMgr.GetInstance().IsFullscreenActive())
        {
            Graphics.Blit(source, dest);
            return;
        }

        if (!ppMat)
        {
            // The material is built on first use; if the shader cannot be found, the component
            // disables itself so this method stops running.
            Shader shader = Shader.Find("Custom/PostProcess/Nightmask");
            ppMat = shader ? new Material(shader) : null;
            if (!ppMat)
            {
                enabled = false;
                Debug.LogWarning("Couldn't create nightmask processing material, so the effect is now disabled.");
                return;
            }
        }

        if (MenuMgr.GetInstance ())
        {
            // With RetroNight at 1, darkness drops to 0 and the defaults give a post threshold of
            // 0.75 and a light material threshold of 0.2; any other value gives darkness 0.1 and
            // both thresholds 0.
            if (MenuMgr.GetInstance().RetroNight == 1)
            {
                nightDarkness = 0.0f;
                threshold = night_retro_post_threshold;
                if (nightLightMat)
                {
                    nightLightMat.SetFloat("_Threshold", night_retro_addi_threshold);
                }
            }
            else 
            {
                nightDarkness = 0.1f;
                threshold = 0.0f;
                if (nightLightMat)
                {
                    nightLightMat.SetFloat("_Threshold", 0.0f);
                }
            }
        }

        // CopyFrom ran only once, so the main camera's current zoom is copied before each render
        // to keep the masks lined up with the scene.
        nightLightmapCam.orthographicSize = Camera.main.orthographicSize;
        nightLightmapCam.Render();
        nightShadowCam.orthographicSize = Camera.main.orthographicSize;
        nightShadowCam.Render();

        ppMat.SetTexture("_Nightmask", lightmap);
        ppMat.SetFloat("_Alpha", nightDarkness);
        ppMat.SetFloat("_Threshold", threshold);
        ppMat.SetTexture("_ShadowTex", shadowTex);
        Graphics.Blit(source, dest, ppMat);
    }
}
