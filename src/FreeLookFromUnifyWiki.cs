/*
 * Each frame adds the mouse deltas to a yaw angle and to a pitch angle clamped to ±90 degrees,
 * rebuilds the rotation from both, then moves the object along its own forward and right axes.
 */
using UnityEngine;

[System.Serializable]
public class FreeLookFromUnifyWiki : MonoBehaviour {
	public float lookSpeed = 15.0f;
	public float moveSpeed = 15.0f;
	public float rotationX = 0;
	public float rotationY = 0;

	public void Update () {
		rotationX += Input.GetAxis("Mouse X") * lookSpeed;
		rotationY += Input.GetAxis("Mouse Y") * lookSpeed;
		rotationY = Mathf.Clamp(rotationY, -90, 90);

		transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
		// Pitch is multiplied after yaw, so it tilts around the already turned left axis rather
		// than around the world axis.
		transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

		transform.position += transform.forward * moveSpeed * Input.GetAxis("Vertical");
		transform.position += transform.right * moveSpeed * Input.GetAxis("Horizontal"); 
	}
}
