/*
 * Shows concept art behind the scrolling credits, cross-fading between two stacked images each
 * time the credits scroll a further step. It runs only when a GameEndDetectObject exists at Start.
 * Its first running frame copies concept art out of Resources into a ConceptArt folder beside the
 * data folder. Scroll progress comes from CreditsMgr.GetScrollPos.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class CreditsBgMgr : MonoBehaviour
{
    //Cross fade items
    public Image img1d;
    public Image img2d;
    public CanvasGroup img1g;
    public CanvasGroup img2g;
    public float crossFadeSpeed = 0.1f;
    bool crossFadeInProg = false;

    //Concepts list
    public string resBase;
    public Sprite[] sprList;
    public string[] resWriteAr;
    float timer;
    int curInd = 0;

    //Shall we run?
    public bool allow = false;

    //Scroll object
    CreditsMgr cMgr;
    public float startScrollRequirement = 0.1f;

    float startScroll = -1;

    //written to file system?
    bool hasWritten = false;

    public void WriteConcepts()
    {
        try
        {
            string writePath = Application.dataPath + "/../";

            writePath += "ConceptArt/";

            // Files are written only when the folder is missing, so an existing ConceptArt folder
            // is left as it is, even if some files are absent.
            if (!System.IO.Directory.Exists(writePath))
            {
                System.IO.Directory.CreateDirectory(writePath);

                for (int i = 0; i < resWriteAr.Length; ++i)
                {
                    // Each entry is loaded as a TextAsset, and its raw bytes are written under the
                    // same name.
                    TextAsset textData = Resources.Load(resBase + resWriteAr[i]) as TextAsset;
                    MemoryStream imageStreamSource = new MemoryStream(textData.bytes);
                    FileStream fileStream = File.Create(writePath + resWriteAr[i]);
                    imageStreamSource.WriteTo(fileStream);
                    fileStream.Close();
                }
            }
        }
        catch (System.IO.IOException)
        {
            Debug.Log("Failed to write concept arts.");
        }
    }

    void SetAlpha(bool first, float val)
    {
        var tgt = first ? img1g : img2g;
        tgt.alpha = val;

        tgt.gameObject.SetActive(true);
    }

    void SetImage(bool first, Sprite val)
    {
        var tgt = first ? img1d : img2d;
        tgt.sprite = val;
        tgt.transform.parent.gameObject.SetActive(true);
    }

    void StartCrossfade(Sprite newImg)
    {
        // The second image's current sprite moves to the first image at full alpha. The second
        // image then takes the new sprite at alpha 0 and fades in over it.
        img1d.sprite = img2d.sprite;

        if (img1d.sprite)
        {
            SetAlpha(true, 1.0f);
        }
        else
        {
            SetAlpha(false, 0.0f);
        }

        SetImage(false, newImg);
        SetAlpha(false, 0.0f);

        crossFadeInProg = true;
    }

    float GetScrollNormalized()
    {
        // While startScroll is below 1 (it starts at -1), each call records the current distance
        // and returns 0. After that, with startScroll 1000 and a distance of 400, progress is 0.6.
        if (startScroll < 1.0f)
        {
            startScroll = cMgr.GetScrollPos();
            return 0.0f;
        }

        return 1.0f - (cMgr.GetScrollPos() / startScroll);
    }

	// Use this for initialization
	void Start ()
    {
        cMgr = FindObjectOfType<CreditsMgr>();

        SetAlpha(false, 0.0f);
        SetAlpha(true, 0.0f);

        var marker = GameObject.Find("GameEndDetectObject");

        if (marker)
        {
            Destroy(marker);
            allow = true;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (allow)
        {
            if (!hasWritten)
            {
                hasWritten = true;
                WriteConcepts();
            }

            // With a requirement of 0.1 and 4 sprites, tStep is 0.18, so sprites switch at
            // progress 0.1, 0.28, 0.46 and 0.64.
            float tStep = (1.0f - startScrollRequirement) / (sprList.Length + 1);

            if (curInd < sprList.Length)
            {
                if (GetScrollNormalized() >= startScrollRequirement + (tStep * curInd))
                {
                    StartCrossfade(sprList[curInd]);
                    ++curInd;
                }
            }
        }

            if (crossFadeInProg)
        {
            // Alpha grows by crossFadeSpeed per second, so at 0.1 a fade takes ten seconds.
            SetAlpha(false, img2g.alpha + crossFadeSpeed * Time.deltaTime);

            if (img2g.alpha >= 1.0f)
            {
                crossFadeInProg = false;
                SetAlpha(false, 1.0f);
            }
        }
    }
}
