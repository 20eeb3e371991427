using UnityEngine;

// Компонент контроля камеры и управление шаром


public class BallController : MonoBehaviour

{
	private Joystick MoveTouchPad;
	private Joystick RotateTouchPad;

	public static bool isAndroidMode = true;
	public static float to_forward;
	public static float to_right;
	public static int ballspeed = 18;
	public static float x = 180.0f;
	public static float y;
	public int distance;
	public Transform target;

	// Находим стики сцены: левый вращает камеру, правый двигает шар
	void Start ()
	{
		RotateTouchPad = GameObject.Find ("LeftJoystick").GetComponent<Joystick> ();
		MoveTouchPad = GameObject.Find ("RightJoystick").GetComponent<Joystick> ();
	}

	// Здесь производим изменения компонентов шара
	void Update ()
	{                
		// Проверим объетем вьюпорта и в зависимости от него установим расстояние камеры
		if (Screen.width > Screen.height)
			distance = 15;
		else 
			distance = 20;

		// Если идет игра
		if (Menu.gameMode == true) {
				
			// Если на Android
			if (isAndroidMode == true) {
				// Выбираем значения для управления
				if (Menu.userjoy < 2) {
					//уже выбрали код
					to_forward = Menu.keyforward;
					to_right = Menu.keyright; 
				}
				if (Menu.userjoy == 2) {
						to_forward = MoveTouchPad.position.y; //уже выбрали продольное ускорение;
						to_right = MoveTouchPad.position.x; //уже выбрали поперечное ускорение;
				}
				if (Menu.userjoy == 3) {
						// Tilt: an upright device (z near 0) gives -1.5, so the player leans it
						// back to go forward; e.g. z = -0.5 gives 0, z = -0.8 gives 0.9.
						to_forward = -1.5f - Input.acceleration.z * 3;
						to_right = Input.acceleration.x * 3;
						if (to_forward > 1)
							to_forward = 1;
						// Dead zone: values between -0.3 and 0.3 become 0 so a slightly shaking
						// hand does not move the ball; the result always lies in -1..1.
						if (!((to_forward <= -0.3f) || (to_forward >= 0.3f)))
							to_forward = 0;
						if (to_forward < -1)
							to_forward = -1;
				
				
						if (to_right > 1)
							to_right = 1;
						if (!((to_right <= -0.3f) || (to_right >= 0.3f)))
							to_right = 0;

						if (to_right < -1)
							to_right = -1;
					}
				}
			else {
					// Остальные платформы
					to_forward = Input.GetAxis ("Vertical");
					to_right = Input.GetAxis ("Horizontal");
				}

			//Если мобильная платформа выстроим камеру и посчитаем ее наклон в мировом пространстве
			if (isAndroidMode == true) {
				if (Menu.userjoy > 0) {
					// Left stick orbits the camera; x and y are static, so the view angle carries
					// over between scenes.
					x += RotateTouchPad.position.x;
					y -= RotateTouchPad.position.y;
				}

				// Pitch is held between 10 and 80 degrees so the camera never goes below the ball
				// or flips over the top.
				y = ClampAngle (y, 10, 80);
					
				Quaternion rotation = Quaternion.Euler (y, x, 0);
				// Camera sits distance units behind the ball along its own view direction, e.g. 15
				// back in landscape.
				Vector3 position = rotation * new Vector3 (0, 0, -distance) + target.position;
				Camera.main.transform.rotation = rotation;
				Camera.main.transform.position = position;
			}

			// Рассчитаем истинное направление взгляда камеры по двум осям
			Vector3 forward = Camera.main.transform.TransformDirection (Vector3.forward);
			// Height is dropped so camera pitch does not push the ball into the floor; normalizing
			// keeps force equal at any pitch.
			forward.y = 0;
			forward = forward.normalized;

			Vector3 right = Camera.main.transform.TransformDirection (Vector3.right);
			right.y = 0;
			right = right.normalized;

			// Задаем шару ускорения по направлениям камеры
			rigidbody.AddForce (forward * to_forward * ballspeed);
			rigidbody.AddForce (right * to_right * ballspeed);
			
		}
			

						
	}

	// Функция сжимает углы в диапазон меньше 360 градусов
	public static float ClampAngle (float angle, float min, float max)
	{
		// Only one turn is removed, so angles beyond ±720 still stay out of range before clamping.
		if (angle < -360) {
			angle += 360;
		}
		if (angle > 360) {
			angle -= 360;
		}
		return Mathf.Clamp (angle, min, max);
	}


	
}
