/*
 * Saves and restores a DialogOverTime's line list, current line, init flag and next-line timer,
 * and on load shows the current line again.
 */
using UnityEngine;

public class SavingInstance_DialogOverTime : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_DOT dat = new SaveData_DOT();
        DialogOverTime dialog = GetComponent<DialogOverTime>();

        dat.curLine = dialog.currentLine;
        dat.lines = dialog.lines;
        // Stored as time remaining. Example: nextLineTime 12.5 at Time.time 10 saves 2.5, and
        // loading at Time.time 40 restores 42.5.
        dat.nextLineTime = dialog.nextLineTime - Time.time;
        dat.hasInited = dialog.hasInited;

        return Serialize<SaveData_DOT>(dat);
    }

    public override void Load(string data)
    {
        SaveData_DOT dat = Deserialize<SaveData_DOT>(data);
        DialogOverTime dialog = GetComponent<DialogOverTime>();

        dialog.currentLine = dat.curLine;
        dialog.lines = dat.lines;
        dialog.nextLineTime = dat.nextLineTime + Time.time;

        if (dialog.lines.Length > 0)
        {
            // The current line is posted again as a localized dialog message only when it is in
            // range. An index equal to the line count adds no message.
            if (dialog.currentLine < dialog.lines.Length)
            {
                MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(LocalizationSys.GetWithKey(dialog.lines[dialog.currentLine]), MessageMgr.MessageType.Dialog));
            }
        }


        dialog.hasInited = dat.hasInited;
    }
}
