/*
 * Shows one input binding as UI text. SetData can copy another button into the existing inputData
 * object, then fills the first two key fields from it.
 */
using UnityEngine.UI;
using UnityEngine;

public class InputElementContainer : MonoBehaviour
{
    public CustomButton inputData;

    public Text[] keyField;

    public CustomButton GetData()
    {
        return inputData;
    }

    public void SetData(CustomButton cb = null)
    {
        if (cb != null)
        {
            inputData.CopyFrom(cb);
        }

        keyField[0].text = InputManager.GetButtonNameFromObject(inputData, 0);
        keyField[1].text = InputManager.GetButtonNameFromObject(inputData, 1);
    }
}
