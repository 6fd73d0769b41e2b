/*
 * Plays a merge animation for two UI images. PrimeMaster spawns a black pulse ghost at the
 * destination and two sprite ghosts copied from the sources, all under host, and the pulse's
 * uiCombineEffect pulls both ghosts onto itself. After duration it destroys the ghosts, their
 * materials and itself, then rebuilds inventory navigation.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiCombineEffect : MonoBehaviour {
    GameObject go1, go2;
    Material mat1, mat2;
    float duration = 0.25f, timer = 0f;
    Vector3 p1, p2;

    /// <summary>
    /// Ghosts are always 64x64, whatever the source size; only the world position is copied.
    /// </summary>
    static GameObject CreateGhost(RectTransform parent, RectTransform source, Sprite spr = null) {
        GameObject g = new GameObject("Ghost");
        RectTransform r = g.AddComponent<RectTransform>();
        r.SetParent(parent);
        r.localScale = new Vector3(1f, 1f, 1f);
        r.sizeDelta = new Vector2(64, 64);
        r.position = source.position;
        Image img = g.AddComponent<Image>();
        img.sprite = spr;        
        return g;
    }

    public static void PrimeMaster(RectTransform host, RectTransform src1, RectTransform src2, RectTransform dst) {
        GameObject pulse = CreateGhost(host, dst);
        pulse.GetComponent<Image>().color = new Color(0,0,0,1);

        uiCombineEffect e = pulse.AddComponent<uiCombineEffect>();
        e.Prime(CreateGhost(host, src1, src1.GetComponent<Image>().sprite), CreateGhost(host, src2, src2.GetComponent<Image>().sprite));
    }

    /// <summary>
    /// Records the start positions that Update interpolates from. It must run before the first
    /// Update, because Update dereferences go1 and go2.
    /// </summary>
    public void Prime(GameObject src1, GameObject src2) {
        go1 = src1;
        go2 = src2;
        p1 = go1.transform.position;
        p2 = go2.transform.position;
        
        // Each ghost gets its own Material instance, destroyed with the ghosts.
        go1.GetComponent<Image>().material = mat1 = new Material(Shader.Find("UI/Inventory Overlay Effect"));
        go2.GetComponent<Image>().material = mat2 = new Material(Shader.Find("UI/Inventory Overlay Effect"));
    }

    void OnDisable() {
        Wipe();
    }

    void Wipe() {
        if (go1) Destroy(go1);
        if (go2) Destroy(go2);
        Destroy(mat1);
        Destroy(mat2);
        Destroy(gameObject);

        if (Inventory.GetInstance()) Inventory.GetInstance().SetupInventoryNavigation();
    }

    void Update () {
        timer += Time.deltaTime;
        if(timer >= duration) {
            Wipe();
            return;
        }

        // p runs from 0 to 1 over 0.25 s. At a timer of 0.1, p is 0.4 and each ghost sits 40% of
        // the way to the pulse.
        float p = timer / duration;
        go1.transform.position = Vector3.Lerp(p1, transform.position, p);
        go2.transform.position = Vector3.Lerp(p2, transform.position, p);
    }
}
