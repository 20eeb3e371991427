/*
 * Escape toggles the assigned look component on and off, and four fixed on-screen buttons each
 * flip the active state of one assigned object.
 */
using UnityEngine;

[System.Serializable]
public class LightEnableDisable : MonoBehaviour {
	public FreeLookFromUnifyWiki frelook;
	public GameObject luz;
	public GameObject luz2;
	public GameObject luz3;
	public GameObject luz4;
	
	public void Update () 
	{ 
	if(Input.GetKeyDown(KeyCode.Escape)) frelook.enabled = !frelook.enabled; 
	}

	public void OnGUI() 
	{ 
	// Each button returns true only for the click event, so the active state flips once per click
	// even though OnGUI runs several times a frame.
	if(GUI.Button(new Rect (10,10,128,64),"Light1")) luz.active = !luz.active;
	if(GUI.Button(new Rect (150,10,128,64),"Light2")) luz2.active = !luz2.active;
	if(GUI.Button(new Rect (300,10,128,64),"Light3")) luz3.active = !luz3.active;
	if(GUI.Button(new Rect (450,10,128,64),"Light4")) luz4.active = !luz4.active;
	} 
}
