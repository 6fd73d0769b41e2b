/*
 * Mirrors another UI image every LateUpdate: position, rotation, scale, size and visibility, with
 * an optional replacement sprite. It destroys itself once the source is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiCopyTransformFrom : MonoBehaviour {
    public GameObject source;
    public Sprite overrideSprite;

    Image ownImg, srcImg;
    RectTransform ownRect, srcRect;

    /// <summary>
    /// Component references are cached only here, so source must be set before Start.
    /// </summary>
    void Start () {
        if (source)
        {
            ownImg = GetComponent<Image>();
            srcImg = source.GetComponent<Image>();
            ownRect = GetComponent<RectTransform>();
            srcRect = source.GetComponent<RectTransform>();
        }
    }

    private void LateUpdate()
    {
        if (!source)
        {
            Destroy(gameObject);
            return;
        }

        // Hidden when the source object is inactive itself or its Image is disabled.
        ownImg.enabled = source.activeSelf && srcImg.enabled;
        transform.position = source.transform.position;
        transform.rotation = source.transform.rotation;
        transform.localScale = source.transform.localScale;
        ownRect.sizeDelta = srcRect.sizeDelta;
        ownImg.sprite = overrideSprite ? overrideSprite : srcImg.sprite;
    }
}
