/*
 * Once both priest objects are inactive and the player stands inside this object's ItemUseArea, it
 * activates the blockage, pillar trigger and father objects.
 */
using UnityEngine;

public class CheckPriestsDead : MonoBehaviour {
	public GameObject priest1;
	public GameObject priest2;
	public GameObject father;
	public GameObject blockage;
	public GameObject pillarTrg;
	private ItemUseArea ius;
	private GameObject lucius;
	// Use this for initialization
	void Start () {
		ius = GetComponent<ItemUseArea>();
		lucius = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if (priest1.activeSelf) {
			return;
		}
		if (priest2.activeSelf) {
			return;
		}
		if (ius.CheckInside(lucius.transform.position)) {
			blockage.SetActive(true);
			pillarTrg.SetActive(true);
			father.SetActive(true);
			// Deactivating itself makes this a one-shot switch.
			gameObject.SetActive(false);
		}
	}
}
