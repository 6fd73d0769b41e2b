/*
 * Relays each OnGUI call to DrawGraphics on the QuickReportMgr held on the same GameObject.
 */
using UnityEngine;

public class QuickReportMgr_internalGUI : MonoBehaviour
{
	private QuickReportMgr _qrm;
	
	public QuickReportMgr_internalGUI ()
	{
	}
	
	/// <summary>
	/// Caches the sibling QuickReportMgr, adding one to the GameObject when none is found.
	/// </summary>
	private QuickReportMgr QRM
	{
		get
		{
			if (!_qrm)
			{
				_qrm = GetComponent<QuickReportMgr>();
			}
			if (!_qrm)
			{
				_qrm = gameObject.AddComponent<QuickReportMgr>();
			}
			return _qrm;
		}
	}
	
	void OnGUI()
	{
		if (QRM)
		{
			QRM.DrawGraphics();
		}
	}
}
