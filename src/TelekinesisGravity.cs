/*
 * Makes a released levitated object fall. Once the sibling Tel_Target_Levitate has had a master,
 * gravityActivated stays on. While no master holds the object, it sinks at gravitySpeed until its
 * y is no longer above landLine.
 */
using UnityEngine;

[RequireComponent(typeof(SavingInstance_TelGravity))]
public class TelekinesisGravity : MonoBehaviour {

	public float landLine;
	Tel_Target_Levitate lev;

	public float gravitySpeed = 1.3F;
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		float line_size = 10F;
		Gizmos.DrawRay(new Vector3(transform.position.x - line_size * 0.5F, landLine, 0F),
		               Vector3.right * line_size);
	}

	public bool gravityActivated { get; set; }
	// Use this for initialization
	void Start () {
		lev = GetComponent<Tel_Target_Levitate>();
	}
	
	// Update is called once per frame
	void Update () {
		if (lev.HasMaster) { gravityActivated = true; }
		if (gravityActivated && !lev.HasMaster) {
			if (transform.position.y > landLine) {
				transform.Translate(Vector3.down * gravitySpeed * Time.deltaTime);
			}
		}
	}
}
