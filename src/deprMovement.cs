using UnityEngine;

public class deprMovement : MonoBehaviour {
	[System.NonSerialized]
	public Vector3 movVec;
	public float radius = 0.1f;
	public float movementSpeed = 3;

	
	void OnDrawGizmosSelected() {
			// Draw a green wire sphere at the transforms position
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position,radius);
	}
	
	void Update(){
			movVec = new Vector3(0,0,0);
			if(InputManager.GetInstance().GetButton("Move Right")){
				movVec.x+=1;
			}
			if(InputManager.GetInstance().GetButton("Move Left")){
				movVec.x-=1;
			}
			if(InputManager.GetInstance().GetButton("Move Up")){
				movVec.y+=1;
			}
			if(InputManager.GetInstance().GetButton("Move Down")){
				movVec.y-=1;
			}

			//Use circle cast 
			if(movVec!= Vector3.zero)
		 {
			 movVec.Normalize();
			 
			 // A fixed step per frame, not scaled by deltaTime, so speed depends on frame rate.
			 // The default speed of 3 gives 0.03 units per frame.
			 float dist = movementSpeed*0.01f;
			 RaycastHit2D hitinfo =Physics2D.CircleCast(transform.position, radius, new Vector2(movVec.x,movVec.y), dist);	

			  Vector3 movementv = movVec*dist;
			  if(hitinfo) 
			  {
				  // newDist is usually negative, so adding the normal times newDist moves the step
				  // toward the wall. The 0.08 keeps the circle off the surface. If the corrected
				  // step also hits something, the move is dropped.
				  float newDist = hitinfo.distance-movementv.magnitude-0.08f;
				  movementv = movementv+ new Vector3(hitinfo.normal.x,hitinfo.normal.y,0)*(newDist); //Pushing along the normal of the hit, so we can slide along the obstacle
				  if(Physics2D.CircleCast(transform.position, radius, movementv, movementv.magnitude ))
					movementv = Vector3.zero; 
			  }

				transform.Translate(movementv);
			}
	}
	

}
