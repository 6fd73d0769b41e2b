/*
 * Each frame confines and hides the cursor, unless a quick report is active, in which case the
 * cursor is freed and shown.
 */
using UnityEngine;

public class MouseDisabler : MonoBehaviour
{
	void Update ()
	{
		if (QuickReportMgr.GetInstance() && QuickReportMgr.GetInstance().IsReportingActive)
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			return;
		}
		
		Cursor.lockState = CursorLockMode.Confined; // confined to make dual screen work.
		Cursor.visible = false;
	}

}
