/*
 * Drives an on-screen health bar that registers itself as a static instance in Awake. Setting
 * Health clamps the value to 0..maxHealth and scales the child's Y by the resulting fraction.
 * Colour and sprite changes go to the child's Image. Each frame, every Image on this object and
 * its children is hidden while a menu is open and shown again once none is, using this object's
 * own Image as the record of the current state. The bar starts hidden and is hidden again when
 * SavingManager starts loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarSys : MonoBehaviour {


    private static HealthBarSys instance =null;

    public enum BarType { Normal, Purple };


    public Sprite normalBar, purpleBar;

    public RectTransform child;
    public GameObject nightBarCounterBalance;

    private float _health = 100f;

    public float maxHealth = 100f;

    private Color _hpBarCol = Color.white;

    private void Awake()
    {
        // Each Awake overwrites the field, so GetInstance returns the instance that woke most
        // recently.
        instance = this;
        // Deactivates the object, which also stops Update until SetVisible(true) is called.
        SetVisible(false);
        MonoBehaviour.print("Heathbar");
        if (SavingManager.GetInstance())
        {
            SavingManager.GetInstance().OnStartedLoading += ResetHealth;
        }

    }
    public static HealthBarSys GetInstance() { return instance; }
    public float Health {
        get { return _health; }
        set { _health = value;
            // Example: with maxHealth 100, setting 150 stores 100 and a Y scale of 1, and setting
            // 25 gives 0.25. When maxHealth is 0 or less, the stored value is still clamped but
            // the scale is left as it was.
            _health = Mathf.Clamp(_health, 0, maxHealth);
            if(maxHealth > 0)
            child.localScale = new Vector3(child.localScale.x, _health / maxHealth, child.localScale.z);
        }
    }

    public Color HealthBarColor {
        get { return _hpBarCol; }
        set { _hpBarCol = value;

            Image img = null;
            // Without a child or an Image on it, the colour is stored but nothing is painted.
            if(child!=null)
            {
                img = child.GetComponent<Image>();
            }
            if(img != null)
            {
                img.color = _hpBarCol;
            }
        }
    }

    public void ResetHealthBarColor()
    {
        this.HealthBarColor = Color.white;
    }

    public void SetBarType(BarType tp)
    {
        Image img = null;
        if (child != null)
        {
            img = child.GetComponent<Image>();
        }
        if (img != null)
        {
            Sprite spr = null;
            switch (tp)
            {
                case BarType.Normal:
                    spr = normalBar;
                    break;
                case BarType.Purple:
                    spr = purpleBar;
                    break;
            }
            img.sprite = spr;
        }
    }

    // Update is called once per frame
    public void Update () {
        // Checking this object's own Image means the loop runs only when the menu state changes,
        // not on every frame.
        if (MenuStacking.GetInstance().IsMenuOpen(null) && GetComponent<Image>().enabled)
        {
          
            foreach (Image m in GetComponentsInChildren<Image>())
            {
                m.enabled = false;
            }

        }
        else if (!MenuStacking.GetInstance().IsMenuOpen(null) && !GetComponent<Image>().enabled)
        {
          

            foreach (Image m in GetComponentsInChildren<Image>())
            {
                m.enabled = true;
            }
            
        }
    }

    public void Start()
    {
        
    }

    public void ResetHealth()
    {
        SetVisible(false);
    }

    public void SetVisible(bool visible)
    {
        print("Set Visible" + visible);
        if (gameObject)
        {
            gameObject.SetActive(visible);
        }
        // Shows or hides the companion object together with the bar.
        if (nightBarCounterBalance)
        {
            nightBarCounterBalance.SetActive(visible);
        }
    }
    
}
