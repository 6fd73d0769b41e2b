/*
 * Keeps a UI marker over a world-space transform. Each frame it projects the parent's position
 * plus an offset through the main camera into viewport coordinates and scales them to the size of
 * the Canvas found at Start. The marker's Image stays hidden until SetParent assigns a target;
 * after that, ForceHidden and the parent's Route, if it has one, decide its visibility. SetParent
 * can also build a proxy object under another canvas that copies this marker's transform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HUDtrackingSys : MonoBehaviour {

    public Transform parent = null;

    public Vector3 offset = Vector3.zero;

    private Route npcRt;

    private Image ownImg;

    private RectTransform rootCanvasRect;
    private RectTransform rt;

    public bool destroyWhenParentIsDisabled = false;

    private GameObject proxy;

    public bool ForceHidden
    {
        get;
        set;
    }

    void Start()
    {
        // If no Canvas is found, rootCanvasRect stays null and Update returns before it places
        // anything.
        Canvas rootCanvas = FindObjectOfType<Canvas>();
        if (rootCanvas)
        {
            rootCanvasRect = rootCanvas.transform as RectTransform;
        }

        rt = this.transform as RectTransform;
        // Both anchors at zero measure anchoredPosition from the canvas's bottom-left corner,
        // which matches the viewport-scaled position computed in Update.
        rt.anchorMax = rt.anchorMin = Vector2.zero;

        if (!ownImg)
        {
            ownImg = GetComponent<Image>();
        }
        if (ownImg)
        {
            ownImg.enabled = false;
        }
    }

    public void SetParent(Transform p, Canvas proxyParent = null)
    {
        parent = p;
        npcRt = parent.GetComponent<Route>();

        if (!ownImg)
        {
            ownImg = GetComponent<Image>();
        }
        ownImg.enabled = true;
        if (proxyParent)
        {
            // Destroys the earlier proxy so that repeated calls leave only one.
            if (proxy) Destroy(proxy);
            proxy = new GameObject(this.gameObject.name + " (proxy)");
            proxy.transform.SetParent(proxyParent.transform);
            proxy.AddComponent<uiCopyTransformFrom>();
            proxy.GetComponent<uiCopyTransformFrom>().source = this.gameObject;
            proxy.AddComponent<Image>();
        }

        // Clears the cached route so that ParentRoute looks it up again on the new parent.
        ClearParentRouteCache();

        // Places the marker right away instead of waiting for the next frame.
        Update();
    }

    void ClearParentRouteCache()
    {
        _parRt = null;
    }

    Route _parRt;
    Route ParentRoute
    {
        get
        {
            // A parent without a Route leaves the cache empty, so the lookup runs again on each
            // access.
            if (!_parRt)
            {
                _parRt = parent.GetComponent<Route>();
            }
            return _parRt;
        }
    }

    void Update()
    {
        // With this flag set, a destroyed parent removes the marker too.
        if (destroyWhenParentIsDisabled)
        {
            if (!parent || !parent.gameObject.activeInHierarchy)
            {
                Destroy(gameObject);
            }
            else if (ParentRoute && !ParentRoute.GetVisible())
            {
                // A parent whose Route reports itself not visible also removes the marker.
                Destroy(gameObject);
            }
        }

        if (!parent) return;
        if (!rootCanvasRect) return;
        // ForceHidden takes precedence over the route's visibility.
        if (ForceHidden)
        {
            ownImg.enabled = false;
            return;
        }
        if (npcRt)
        {
            ownImg.enabled = npcRt.GetVisible();
        }
        else
        {
            ownImg.enabled = true;
        }

        // Example: viewport (0.5, 0.25) on a 1920×1080 canvas gives (960, 270); the z depth is
        // dropped when the Vector3 becomes the Vector2 anchoredPosition.
        Vector3 pos = Camera.main.WorldToViewportPoint(parent.position + offset);

        pos.x *= rootCanvasRect.rect.width;
        pos.y *= rootCanvasRect.rect.height;

        rt.anchoredPosition = pos;
    }
}
