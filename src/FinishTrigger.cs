using UnityEngine;

// Тригер финиша


public class FinishTrigger : MonoBehaviour {
		
	// Если шар коснулся тригера финиша переходим на другой уровень

	void OnTriggerEnter (Collider collision) {  
		if (collision.gameObject.tag == "Player") {

		    // Записываем пройденный уровень

			int tlevel = 31;
			int lvl = Application.loadedLevel + 1;
	
			// After the last scene (index 31) progress wraps to scene 0.
			if (lvl > tlevel)
				lvl = 0;
			
			PlayerPrefs.SetInt ("Level",lvl);

			 // Записываем если достигнут максимум

			if (PlayerPrefs.GetInt ("MAXLevel", 0) < lvl )
				PlayerPrefs.SetInt ("MAXLevel",lvl);

			// Сохраняем лушее время но не затираем прогресс игры

			if (Menu.levelsec < PlayerPrefs.GetInt ("TimeLevel"+Application.loadedLevel, 100000))
				PlayerPrefs.SetInt ("TimeLevel"+Application.loadedLevel, (int)Menu.levelsec);
				
			Menu.levelsec = 0;

			Application.LoadLevel (lvl); // Переход на следующий уровень

			Menu.gameMode = false;

		}
	}
}
