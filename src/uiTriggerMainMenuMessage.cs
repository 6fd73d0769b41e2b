using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Shared message panel. Arm shows a timed message on title_full, and ArmPrompt shows a two-button
/// prompt on title_crop.
/// </summary>
public class uiTriggerMainMenuMessage : MonoBehaviour {
    // link ui text title_full
    public Text title_full;
    //crop
    public Text title_crop;
    // link ui buttons btn1 + btn2
    public Button btn1;
    public Button btn2;

    private GameObject _prevFocus = null;

    private void PrimeFull() {
        // set UiText title_full to active
        title_full.gameObject.SetActive(true);
        title_crop.gameObject.SetActive(false);
        // set ui buttons false
        btn1.gameObject.SetActive(false);
        btn2.gameObject.SetActive(false);
        // set timed disabled disable on skip to true
        GetComponent<TimedDisable>().disableOnSkip = true;
    }

    private void PrimeCrop() {
        // set TItle to false as title_crop is dual purpose
        title_full.gameObject.SetActive(false);
        title_crop.gameObject.SetActive(true);
        // set Buttons to true when priming crop
        btn1.gameObject.SetActive(true);
        btn2.gameObject.SetActive(true);
        // disable on skip switch should be off
        GetComponent<TimedDisable>().disableOnSkip = false;
    }

    public void Arm(string message) {
        PrimeFull();
        // enable canvas plus timer
        GetComponent<TimedDisable>().Arm(1f);
        // set the text of title_full to message
        title_full.text = message;
    }

    public void ArmPrompt(string message, string btn1txt, string btn2txt, UnityAction cb1, UnityAction cb2) {
        // The control focused before the prompt is remembered so CloseMessage can hand focus back
        // to it.
        _prevFocus = FindObjectOfType<EventSystem>().currentSelectedGameObject;
        PrimeCrop();
        // enable canvas turn on controller navigation
        GetComponent<TimedDisable>().Enable();
        // set the crop's text to be the message
        title_crop.text = message;
        // set the buttons' text to be the btn1txt & btn2txt and onclicks will do something
        btn1.GetComponent<Text>().text = btn1txt;
        btn2.GetComponent<Text>().text = btn2txt;

        // The buttons are reused for every prompt, so old listeners are cleared first or earlier
        // callbacks would fire as well.
        btn1.onClick.RemoveAllListeners();
        if (uiSoundSys.GetInstance()) {
            uiSoundSys.GetInstance().AssignToSingleButton(btn1);
        }
        if (cb1 != null) {
            btn1.onClick.AddListener(cb1);
        }
        // This is added after the caller's callback, so cb1 runs before the panel closes.
        btn1.onClick.AddListener(() => {
            CloseMessage();
        });
        
        btn2.onClick.RemoveAllListeners();
        if (uiSoundSys.GetInstance()) {
            uiSoundSys.GetInstance().AssignToSingleButton(btn2);
        }
        if (cb2 != null) {
            btn2.onClick.AddListener(cb2);
        }
        btn2.onClick.AddListener(() => {
            CloseMessage();
        });

        // set default focus to btn1
        btn1.Select();
    }

    public void CloseMessage() {
        // disable canvas
        GetComponent<TimedDisable>().Disable();
        if (_prevFocus != null) {
            FindObjectOfType<EventSystem>().SetSelectedGameObject(_prevFocus);
            // Cleared after use so a later plain message, which saves no focus, does not restore a
            // stale selection.
            _prevFocus = null;
        }
    }
}
