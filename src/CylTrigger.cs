using UnityEngine;
using System.Collections;

// Триггер подъмного механизма


public class CylTrigger : MonoBehaviour {
	
	public static bool motor;                        // Motor = True триггер сработал двигатель работает
	
	public GameObject cyl;                           // Подъемный механизм
	public GameObject ind1;							 // индикатор 1
	public GameObject ind2;							 // индикатор 2
	public GameObject ind3;							 // индикатор 3
	
	public static bool toup = true;					// Направление движения штока: True вверх /False вниз
	public static bool waitact = true;				// Цикл ожидания еще не завершился? True да /False нет
	public static int indicator = 0;				// Управляет цветом индикаторов: 0 = все белые, 1..3 = столько индикаторов красные
	
	// Первой запускается функция Awake
	void Awake () 
	{
		// Определим компоненты сцены 

		cyl = GameObject.Find ("Lift");
		ind1 = GameObject.Find ("Ind1");
		ind2 = GameObject.Find ("Ind2");
		ind3 = GameObject.Find ("Ind3");
	}
	
	// Цикл ожидания с возвратом True (время истекло), False (время еще есть)
	
	public bool IsWait(int sec)
	{
		
		// First call starts the 3-second countdown (indicator leaves 0) and reports false; later
		// calls return false until WaitSec clears waitact.
		if (waitact == true) {		
			if (indicator == 0)
				StartCoroutine (WaitSec (sec));		
			return false;		
		}
		
		return true;
	}
	
	// Подпрограмма таймера 
	
	public IEnumerator WaitSec(int sec)
	{
		// Отсчет времени и управление индикатором таймера
		indicator = 1;
		// Each second lights one more red indicator before the lift is allowed to move.
		yield return new WaitForSeconds (1);
		indicator = 2;
		yield return new WaitForSeconds (1);
		indicator = 3;
		yield return new WaitForSeconds (1);
		waitact = false;
	}
	
	// Update вызывается после функции Awake 
	
	void Update () 
	{
	
		// Управление индикатором (белый, красный)
		
		if (indicator == 0) {
			ind1.transform.renderer.material.color = Color.white;
			ind2.transform.renderer.material.color = Color.white;
			ind3.transform.renderer.material.color = Color.white;
		}
		
		if (indicator >= 1) ind1.transform.renderer.material.color = Color.red;
		if (indicator >= 2) ind2.transform.renderer.material.color = Color.red;
		if (indicator >= 3) ind3.transform.renderer.material.color = Color.red;
		
		// Если триггер сработал (шар коснулся триггера)
		
		if (motor == true && IsWait (3))
			
		{
			// Диагностика сработавшего двигателя - направление перемещения штока
			
			if (toup == true) {
				// Поднимаем шток вверх
				if (cyl.transform.position.y < 111)
					cyl.transform.Translate (new Vector3 (0, 0, 1) * Time.deltaTime * 2);
				else {
					// At the end stop, direction flips and the wait is re-armed, so the next touch
					// moves the lift back after a new countdown.
					motor = false;
					toup = false;
					waitact = true;
					indicator = 0;
				}
				
				
			} else {
				
				// Descends at half the rise speed; local Z is used as the vertical axis of the
				// lift model.
				if (cyl.transform.position.y > 82.03f)
					cyl.transform.Translate (new Vector3 (0, 0, -1) * Time.deltaTime);
				else {
					motor = false;
					toup = true;
					waitact = true;
					indicator = 0;
				}
				
			}
		}
	}

	// Что-то коснулось триггера
	void OnTriggerEnter (Collider other)

	{
		    // Any collider sets motor, not only the ball, and state is static so it is shared by
		    // every instance.
		    motor = true;
	}
	
	
}
