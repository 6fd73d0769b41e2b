/*
 * Only holds overrideClip; the class has no behavior of its own.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class uiOverrideSelectionSnd : MonoBehaviour
{
	public AudioClip overrideClip = null;
}
