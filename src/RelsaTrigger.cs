/*
 * While a collider tagged "Player" stays in the trigger, the assigned object turns 0.5 degrees
 * about its local y axis on each physics step.
 */
using UnityEngine;

[System.Serializable]
public class RelsaTrigger : MonoBehaviour {

	public GameObject relsa;
	
	public void OnTriggerStay(Collider collision) {
	if(collision.gameObject.tag == "Player")	relsa.transform.rotation=relsa.transform.rotation*Quaternion.Euler(new Vector3(0, 0.5f, 0));
	}

}
