/*
 * A save-file row. InitData builds its label from the data attribute of the first meta element in
 * the XML save, localizing part of it, and falls back to the file name. Activate asks MenuMgr to
 * load that file once MenuMgr.CanLoadTimeForMenuItems has passed.
 */
using UnityEngine;

using UnityEngine.UI;
using System.IO;
using System.Xml;

public class uiSaveItem : MonoBehaviour
{
	string fn = null;

	int maxletters = 80;

	public void Activate()
	{
		if(Time.time < MenuMgr.CanLoadTimeForMenuItems)
		{
			return;
		}

		MenuMgr mMgr = FindObjectOfType<MenuMgr>();

		if(mMgr)
		{
			mMgr.StartLoadingGame(fn);
		}
	}

	public void InitData(string file)
	{
		fn = file;
		
		Text label = GetComponentInChildren<Text>();
		if(label)
		{
			string fnLoc = string.Empty;
			string dataLoc = string.Empty;

			using(XmlReader rd = XmlReader.Create(file))
			{
				while(rd.Read())
				{
					switch(rd.NodeType)
					{
					case XmlNodeType.Element:
						if(rd.Name == "meta")
						{
							dataLoc = rd.GetAttribute("data");
							// Closing the reader ends the Read loop, so only the first meta
							// element is used.
							rd.Close();
						}
						break;
					}
				}
			}

			if(dataLoc != string.Empty)
			{
				fnLoc = LocalizationSys.GetWithKey("ID0809") + " ";
				// Text up to and including " - " is kept as written. The first word after it is
				// used as a localization key. With "A - key rest", the label becomes the prefix,
				// then "A - ", then the localized key, then " rest". Without a space, the whole
				// rest is localized and another localized word is appended.
				int sep = dataLoc.IndexOf(" - ");
				if(sep >= 0)
				{
					fnLoc += dataLoc.Substring(0, sep + 3);
					dataLoc = dataLoc.Substring(sep + 3);
				}

				int gap = dataLoc.IndexOf (" ");
				if(gap < 0)
				{
					fnLoc += LocalizationSys.GetWithKey(dataLoc) + " " + LocalizationSys.GetWithKey("ID1105");
				}
				else
				{
					fnLoc += LocalizationSys.GetWithKey(dataLoc.Substring(0, gap)) + dataLoc.Substring(gap);
				}
			}

			if(fnLoc == string.Empty)
			{
				fnLoc = Path.GetFileNameWithoutExtension(file);
			}

			// Labels longer than maxletters are cut to 80 characters and followed by "...".
			if(fnLoc.Length > maxletters)
			{
				label.text = fnLoc.Substring(0, maxletters) + "...";
			}
			else
			{
				label.text = fnLoc;
			}
		}
	}
}
