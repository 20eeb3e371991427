/*
 * When a collider tagged "Player" enters the trigger, the platform moves along its local z axis
 * until its world y reaches xy_up or xy_down. The trip up runs at twice the speed of the trip
 * down, and each end reached stops the motor and reverses toup.
 */
using UnityEngine;

[System.Serializable]
public class PlatformaTrigger : MonoBehaviour {

	public bool motor=false;
	public bool toup=true; 
	public float xy_up;
	public float xy_down;
	public GameObject platforma;
	
	public void Update()
	{
	if(motor==true)
	if(toup==true)
	{if(platforma.transform.position.y<xy_up) platforma.transform.Translate(new Vector3(0, 0, 1)*Time.deltaTime*2); else {motor=false; toup=false;}} else
	{if(platforma.transform.position.y>xy_down) platforma.transform.Translate(new Vector3(0, 0, -1)*Time.deltaTime); else {motor=false; toup=true;}}
	}

	public void OnTriggerEnter(Collider collision) {
	if(collision.gameObject.tag == "Player") motor=true;
	}
}
