/*
 * Holds a set of rectangles, each given by two corners in this object's local space, and answers
 * questions about them in world space: per-axis extremes, one combined Bounds, and whether a point
 * falls in any rectangle. CheckInside rewrites each rectangle's corners in place so min is the
 * left-top corner and max the right-bottom one in world space. GetBoundings relies on that
 * ordering. The rectangles are drawn as editor gizmos, blue normally and green while selected.
 */
using UnityEngine;

[SelectionBase]
public class ActivationTrigger : MonoBehaviour {
	[System.Serializable]
	public class ActTrigger{
		public Vector3 min;
		public Vector3 max;
		public bool showDebug=true;
	}
	public ActTrigger[] triggers= new ActTrigger[0];
	// Use this for initialization
	void Awake(){
		// The whole GameObject turns itself off as soon as it wakes.
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Both corners go through TransformPoint, but each line is built from x and y only, so every
	/// box is drawn at z = 0. Entries with showDebug off are skipped.
	/// </summary>
	void DrawGizmoBox(){
		for (int i=0;i< triggers.Length;i++){

			if (!triggers[i].showDebug){
				continue;
			}
			Vector3 min = transform.TransformPoint(triggers[i].min);
			Vector3 max = transform.TransformPoint(triggers[i].max);
			Gizmos.DrawLine(new Vector3(min.x , min.y ),new Vector3(max.x , min.y));
			Gizmos.DrawLine(new Vector3(min.x , max.y ),new Vector3(max.x , max.y));
			
			Gizmos.DrawLine(new Vector3(min.x , min.y ),new Vector3(min.x , max.y));
			Gizmos.DrawLine(new Vector3(max.x , min.y ),new Vector3(max.x , max.y));
		}
	}
	void OnDrawGizmos(){
		Gizmos.color=Color.blue;
		DrawGizmoBox();
	}
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.green;
		DrawGizmoBox();
	}
	public float MinBoundingX(){
		// Starts at Infinity so that any rectangle lowers it; with an empty array the result stays
		// Infinity.
		float x=Mathf.Infinity;
		for (int i=0;i< triggers.Length;i++){
			if (transform.TransformPoint(triggers[i].min).x<x){
				x=transform.TransformPoint(triggers[i].min).x ;
			}
		}
		return x;
	}
	public float MinBoundingY(){
		float y=Mathf.Infinity;
		for (int i=0;i< triggers.Length;i++){
			if (transform.TransformPoint(triggers[i].min).y<y){
				y=transform.TransformPoint(triggers[i].min).y ;
			}
		}
		return y;
	}
	public float MaxBoundingX(){
		// Starts at NegativeInfinity, which is also the result when the array is empty.
		float x=Mathf.NegativeInfinity;
		for (int i=0;i< triggers.Length;i++){
			if (transform.TransformPoint(triggers[i].max).x>x){
				x=transform.TransformPoint(triggers[i].max).x ;
			}
		}
		return x;
	}
	public float MaxBoundingY(){
		float y=Mathf.NegativeInfinity;
		for (int i=0;i< triggers.Length;i++){
			if (transform.TransformPoint(triggers[i].max).y>y){
				y=transform.TransformPoint(triggers[i].max).y ;
			}
		}
		return y;
	}
	public Bounds GetBoundings(){

		Bounds newBounds= new Bounds(); 
		// This reads element 0, so an empty triggers array throws here. Corners are combined in
		// local space, min top-left as CheckInside orders them, and only the final two are transformed.
		newBounds.min= triggers[0].min;
		newBounds.max= triggers[0].max;
		// Keeps the smallest min.x, largest min.y, largest max.x and smallest max.y. For example,
		// (0,5)-(4,1) and (-2,3)-(6,2) give min (-2,5) and max (6,1).
		for (int i=1;i< triggers.Length;i++){
			if (triggers[i].min.x < newBounds.min.x){
				newBounds.min = new Vector2(triggers[i].min.x, newBounds.min.y);
			}
			if (triggers[i].min.y > newBounds.min.y){
				newBounds.min = new Vector2(newBounds.min.x, triggers[i].min.y);
			}
			if (triggers[i].max.x > newBounds.max.x){
				newBounds.max = new Vector2(triggers[i].max.x, newBounds.max.y);
			}
			if (triggers[i].max.y < newBounds.max.y){
				newBounds.max = new Vector2(newBounds.max.x, triggers[i].max.y);
			}
		}
		newBounds.min = transform.TransformPoint( newBounds.min);
		newBounds.max = transform.TransformPoint( newBounds.max);
		return newBounds;
      }
	public bool CheckInside(Vector3 pos){

		for (int i=0;i< triggers.Length;i++){
			// The test is made on world positions but the swap is made on local values, so a
			// mirroring transform still leaves min on the world left. The swap persists in the
			// array.
			if (transform.TransformPoint(triggers[i].min).x> transform.TransformPoint(triggers[i].max).x ){
				float x=triggers[i].min.x;
				triggers[i].min.x =triggers[i].max.x;
				triggers[i].max.x =x;
			}
			
			// Y is ordered the opposite way: min.y ends up as the larger world y.
			if (transform.TransformPoint(triggers[i].min).y< transform.TransformPoint(triggers[i].max).y ){
				float y=triggers[i].min.y;
				
				triggers[i].min.y =triggers[i].max.y;
				triggers[i].max.y =y;
			}
			Vector3 min = transform.TransformPoint(triggers[i].min);
			Vector3 max = transform.TransformPoint(triggers[i].max);
			// Edges count as inside. With min (0,5), max (4,1) and pos (2,3), all four tests pass
			// and the method returns true.
			if (pos.x < min.x){
				continue;
			}
			if (pos.y > min.y){
				continue;
			}
			if (pos.x > max.x){
				continue;
			}
			if (pos.y < max.y){
				continue;
			}
			// Returns on the first matching rectangle. It returns false for no match or an empty
			// array.
			return true;
		}
		return false;
	}
}
