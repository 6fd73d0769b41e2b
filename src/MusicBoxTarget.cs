/*
 * Holds a floor object reference for other code; it has no behaviour of its own.
 */
using UnityEngine;

public class MusicBoxTarget : MonoBehaviour
{
	public GameObject currentFloor;
}
