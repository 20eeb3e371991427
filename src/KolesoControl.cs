using UnityEngine;

// Колесо мельницы

public class KolesoControl : MonoBehaviour {


// Вращаем каждый кадр на 0.1 градус вокруг оси Z
void Update () {
	
		transform.rotation = transform.rotation*Quaternion.Euler(new Vector3(0,0,0.1f));

		}
}
