using UnityEngine;

using duet.core.obstacle;

public class BoundaryCollisionCheck : MonoBehaviour {

	//boundary is usually used to detect non-playable area
	//all obstacle entering any boundary is automatically switch off
	//as obstacle do not have collider and boundary, we might have to use tag to identify non-playable area
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// The tag check comes first, so GetComponent only runs on obstacles; it is called again
		// for Free.
		if(other.CompareTag("Obstacle") 
		&& other.gameObject.GetComponent<ObstacleController>().isObActive == true)
		{
			other.gameObject.GetComponent<ObstacleController>().Free();
		}
	}
}
