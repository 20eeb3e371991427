// Stand-in for Unity (UnityEngine): game objects, their components and behaviours, coroutines, and
// the calls by name (SendMessage) through which the host runs the scripts. Not Unity's code; see
// README.md.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object { }

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => gameObject.GetComponent<Renderer> ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// The running coroutines of the loaded scene, each with the game time it still waits.
		public static readonly List<(IEnumerator routine, float wait)> coroutines = new List<(IEnumerator, float)> ();

		// Runs to the first yield at once.
		public void StartCoroutine (IEnumerator routine) => Resume (routine);

		static void Resume (IEnumerator routine) {
			if (routine.MoveNext ())
				coroutines.Add ((routine, routine.Current is WaitForSeconds wait ? wait.seconds : 0));
		}

		// Called by the host after Update: game time passes, and each coroutine whose wait is over goes on.
		public static void StepCoroutines () {
			var waiting = coroutines.ToArray ();
			coroutines.Clear ();
			foreach (var (routine, wait) in waiting)
				if (wait - Time.deltaTime > 0)
					coroutines.Add ((routine, wait - Time.deltaTime));
				else
					Resume (routine);
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class GameObject : Object {
		// The objects of the loaded scene, in the order they were made.
		public static readonly List<GameObject> scene = new List<GameObject> ();

		readonly List<Component> components = new List<Component> ();
		public readonly string name;
		public readonly Transform transform;
		public string tag = "Untagged";
		public bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody> ();

		// An object of the loaded scene with that name, null when none.
		public static GameObject Find (string name) => scene.Find (o => o.name == name);

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => (T)components.Find (c => c is T);

		// Calls the method of that name, private or public, on each enabled behaviour of the object.
		public void SendMessage (string methodName, object value = null) {
			foreach (Component component in components.ToArray ())
				if (component is Behaviour behaviour && behaviour.enabled) {
					MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					method?.Invoke (component, method.GetParameters ().Length == 0 ? null : new[] { value });
				}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);

		// No parents here: the same as rotation.
		public Quaternion localRotation { get => rotation; set => rotation = value; }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		// Moves along the object's own axes.
		public void Translate (Vector3 translation) => position += rotation * translation;
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
	}

	public class Collider : Component { }

	// Mass 1; the host moves the object by its velocity each frame.
	public class Rigidbody : Component {
		public Vector3 velocity;

		public void AddForce (Vector3 force) => velocity += force * Time.deltaTime;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		// The camera of the object tagged "MainCamera".
		public static Camera main => GameObject.scene.Find (o => o.tag == "MainCamera")?.GetComponent<Camera> ();
	}
}
