using UnityEngine;

// Тригер пола


public class DieTrigger : MonoBehaviour {

		// Если шар коснулся тригера (пола)

		void OnTriggerEnter (Collider collision) {  
						if (collision.gameObject.tag == "Player") {
						   
								// Reloads the current scene from its start; gameMode is reset so
								// the menu shows again.
								Application.LoadLevel (Application.loadedLevel);
								Menu.gameMode = false;

						}
				}
}
