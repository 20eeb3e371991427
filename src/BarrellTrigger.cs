using UnityEngine;

// Тригер бочек

public class BarrellTrigger : MonoBehaviour {

	public GameObject barrell;                               // Бочка


	// Если с тригером стокнулся шар
	void OnTriggerEnter (Collider collision) {  
		if (collision.gameObject.tag == "Player") {
			// Pushes the barrel along world +X with force 50000, once per entry of the ball.
			barrell.rigidbody.AddForce (new Vector3 (100, 0, 0) * 500);

		}
	}
}
