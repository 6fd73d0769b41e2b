/*
 * Contract each stacked menu manager implements, so it can be queried and closed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Menu_Base : MonoBehaviour
{
	public abstract void CloseMenu();
	public abstract bool IsMenuOpen();
}
