/*
 * Empty component; RequireComponent makes Unity add a Button alongside it.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class uiOverrideSubmitAsChange : MonoBehaviour
{
}
