/*
 * Turns the object by speed degrees about its local y axis every frame, whatever the frame time.
 */
using UnityEngine;

[System.Serializable]
public class SkalaControl : MonoBehaviour {
	public float speed = 0.01f;
	
	public void Update() {
		transform.rotation = transform.rotation * Quaternion.Euler (new Vector3 (0, speed, 0)); 
	}
}
