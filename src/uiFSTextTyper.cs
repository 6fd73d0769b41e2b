/*
 * Types text out like a typewriter. Arm stores the text plus a localized trailer, then Update
 * reveals one more character per delay and pauses after periods and commas. Complete jumps to the
 * end on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiFSTextTyper : MonoBehaviour {
    string fullTxt = string.Empty;
    float delay = 0.04f;
    float periodDelay = 0.5f;
    bool allowPeriodTimeExtension = true;

    Text txtCom;
    bool running;
    int index;
    float nextTime;

    public void Complete() {
        index = fullTxt.Length;
    }

    bool _persistentSkipReserve = false;
    float _skipReserve = 0f;
    public bool IsRunning { get { return index < fullTxt.Length; } }
    /// <summary>
    /// True for 0.1 s after each typed character. It is also always true while the flag from Arm is
    /// set, until Cancel or OnDisable clears it.
    /// </summary>
    public bool ReservesSkip { get {
            if (_persistentSkipReserve) return true;
            return Time.time < _skipReserve;
        } private set {
            if (value) _skipReserve = Time.time + .1f; else _skipReserve = -1f;
        } }


    // Use this for initialization
    void Start () {
        txtCom = GetComponent<Text>();
    }

    void OnDisable() {
        _persistentSkipReserve = false;
    }

    public void Arm(string txt, bool reserveSkipAfterEnd = false) {
        if (!txtCom) txtCom = GetComponent<Text>();

        fullTxt = txt + "\n\n"+ LocalizationSys.GetWithKey("ID2384")+"\n";
        running = true;
        index = 0;        
        // Update's check is strictly greater, so the first character appears on a later frame.
        nextTime = Time.time;
        _persistentSkipReserve = reserveSkipAfterEnd;
        if (txtCom) txtCom.text = string.Empty;
    }

    public void Cancel() {
        running = false;
        ReservesSkip = false;
        _persistentSkipReserve = false;
    }

    // Update is called once per frame
    void Update () {
        if (!running) return;
        if (!txtCom) return;

        if(Time.time > nextTime && index < fullTxt.Length) {
            txtCom.text = fullTxt.Substring(0, index);
            ReservesSkip = true;
            string subs = fullTxt.Substring(index);
            // The rest of the text is appended fully transparent, so the finished layout and its
            // line breaks are already in place and visible words do not jump.
            txtCom.text += "<color=#ffffff00>" + subs + "</color>";
            if (AudioMgr.GetInstance()) AudioMgr.GetInstance().PlaySound("speech_Normal", true);
            index++;
            nextTime = Time.time + delay;

            // fullTxt[index-2] is the character just made visible. In "Hi, you", once "Hi," shows,
            // the next step waits 0.04 + 0.5 s. Only one pause is taken until a space re-arms it.
            if(index > 1) {
                switch (fullTxt.Substring(index-2, 1)) {
                    case ".":
                    case ",":
                        if (allowPeriodTimeExtension)
                        {
                            allowPeriodTimeExtension = false;
                            nextTime += periodDelay;
                        }
                        break;
                    case " ":
                        allowPeriodTimeExtension = true;
                        break;
                }
            }
        }
        else if(index >= fullTxt.Length) {
            txtCom.text = fullTxt;
            running = false;
            ReservesSkip = false;
        }
    }
}
