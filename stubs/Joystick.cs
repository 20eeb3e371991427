// Stand-in for the on-screen stick of Unity's mobile standard assets. position, each axis in -1..1,
// is the offset of a finger inside the pad from the pad's centre, over half the pad's size; zero
// when no finger is on the pad or when the stick is moved off screen (Menu sets x = 100 to hide it).
using UnityEngine;

public class Joystick : MonoBehaviour {
	public Rect pad;                              // Площадка стика в пикселях касаний, задает сцена

	public Vector2 position {
		get {
			if (transform.position.x > 1)
				return new Vector2 ();
			for (int i = 0; i < Input.touchCount; i++) {
				Vector2 finger = Input.GetTouch (i).position;
				if (pad.Contains (finger))
					return new Vector2 ((finger.x - pad.x) * 2 / pad.width - 1, (finger.y - pad.y) * 2 / pad.height - 1);
			}
			return new Vector2 ();
		}
	}
}
