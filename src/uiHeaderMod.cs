/*
 * Restyles a header after its text is set. The text becomes white and upper-case, followed by a
 * space and 100 dashes that overflow sideways. The header is stretched over its parent, which gets
 * a RectMask2D to clip the dashes.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiHeaderMod : MonoBehaviour {
    public void OnLocalizedLineSet() {
        Text txt = GetComponent<Text>();
        if (!txt) return;

        RectTransform rt = (RectTransform)transform;
        rt.offsetMax = new Vector2(0, 0);
        rt.offsetMin = new Vector2(0, 0);

        txt.color = Color.white;
        txt.horizontalOverflow = HorizontalWrapMode.Overflow;

        txt.text = txt.text.ToUpper();
        txt.text += " ";
        for (int i = 0; i < 100; i++) txt.text += "-";

        if (rt.parent) {
            GameObject pobj = rt.parent.gameObject;
            pobj.AddComponent<RectMask2D>();
        }
    }
}
