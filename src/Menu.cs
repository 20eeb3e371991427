/*
 * Drives the menus, the in-game overlay and the touch controls from static state that lasts across
 * scene loads. Awake restores the saved level, language and control mode from PlayerPrefs, loads
 * the saved scene if another one is running, and calls joySettings. Update keeps the layout
 * current, pauses time outside gameMode, runs the level timer and places the two joystick objects
 * by control mode. OnGUI draws the page named by menuMode, or, in game on Android, the four arrow
 * pads that set keyforward and keyright and feed touch deltas into BallController. YPlace and
 * joySettings set the sizes and centre that all of the drawing uses.
 */
using UnityEngine; 
using LitJson;
using System;

[System.Serializable]
public class Menu : MonoBehaviour 
{ 
//static - public
public static bool gameMode = false; 
/// <summary>
/// userlogin also fills userID, username, userlevel and userlife from JSON.
/// </summary>
public static int userID; 
public static string username = ""; 
public static int userlevel; 
public static int usermaxlevel; 
public static int userlang;
public static int userlife;
public static int userjoy;
public static int userscr_width;
public static int userscr_height;
public static int keyforward;
public static int keyright;
/// <summary>
/// joySettings increments this counter, and Update keeps calling joySettings every frame while it
/// is above 0 until it passes 30.
/// </summary>
public static int joySettmp;
public static int i;
public static int j;
public static int topplace1;
public static int topplace2;

/// <summary>
/// This is the upper bound of the arrow-size slider, set in Start.
/// </summary>
public static int joy_maxtol = 120;
/// <summary>
/// Side length in pixels of each arrow pad. A stored value of 0 means the default size is used.
/// </summary>
public static int joy_tol = 120;
public static int joy_pus = 5;
public static int joyOtstup = 10;
public static int btn_width = 300; 
public static int btn_height = 50;
public static int btn_pus = 10;
public int tmplvl;
public int tmpint;
public int tmpoptions;
/// <summary>
/// The possible values are "main", "levels", "top", "options" and "joysettings".
/// </summary>
public static string menuMode = "main";
public static string strplus = ""; 
public string tmpstr = "";
public GUISkin customSkin;
public GUIStyle levelStyle = new GUIStyle();
public GUIStyle buttonStyle = new GUIStyle();
public static string levelsectxt = "";
public static int mm;
public static int ss;
public static float levelsec;
public int centerX; 
public int centerY; 
public Transform lJoj;
public Transform rJoj;
/// <summary>
/// Centre of the arrow cross in GUI coordinates, where y grows downward.
/// </summary>
public int joyX;
public int joyY;
public Texture tx_up;
public Texture tx_down;
public Texture tx_right;
public Texture tx_left;
public Rect joy_up;
public Rect joy_down;
public Rect joy_right;
public Rect joy_left;
public float vSbarValue;

/// <summary>
/// A userlang of 1 returns the Russian text, and any other value returns the English text.
/// </summary>
public virtual string translate(string eng, string rus) 
{if(userlang==1) return rus; else return eng;}
	
/// <summary>
/// Converts centimetres to pixels as sm·10 mm·dpi/25.4. For example, 5 cm at 160 dpi gives about
/// 314.96, which rounds to 315. When the dpi is unknown (0 or below), it uses 60 px per cm, so 5 cm
/// gives 300.
/// </summary>
public virtual float insm(float sm) 
{
  if(Screen.dpi<=0) return sm*60; else
  return Mathf.Round(sm*10*Screen.dpi/25.4f); 
}

/// <summary>
/// Returns the top y of the num-th of cnt stacked buttons, counting from 1, with the stack centred
/// on centerY. It also resets btn_width, btn_height and btn_pus, which every menu rectangle reads.
/// With height 50, gap 5, cnt 7 and centerY 345, the stack is 380 tall, so num 1 gives 155 and num
/// 7 gives 485.
/// </summary>
public virtual float YPlace(int num, int cnt)
{
 btn_width=(int)insm(5); 
 btn_height=(int)insm(0.8f); 
 btn_pus=(int)Mathf.Round(btn_height/10); 
 if(btn_width>Screen.width) btn_width=Screen.width;
 // Shrinks the buttons when the stack would not fit above 90 px less than the screen height. With
 // a screen height of 400, 7 buttons, a height of 63 and a gap of 6, the stack needs 483, so the
 // height becomes 310/7−6=38 and the gap becomes 3. The division is integer division.
 if(cnt*(btn_height+btn_pus)>Screen.height-90) btn_height=(int)Mathf.Round((Screen.height-90)/cnt-btn_pus);
 btn_pus=(int)Mathf.Round(btn_height/10); 
 if(btn_height<20) btn_height=20;
 if(btn_pus<1) btn_pus=1;
 return centerY+Mathf.Round(Mathf.Round((btn_height+btn_pus)*(num-1))-0.5f*(Mathf.Round(btn_height*cnt+btn_pus*(cnt-1))));
}

/// <summary>
/// joyX and joyY are computed from joy_tol before it is reloaded from PlayerPrefs. A new stored
/// size therefore reaches them on a later call, which Update's repeated calls provide.
/// </summary>
public virtual void joySettings()
{
joySettmp++;
centerX=(int)Mathf.Round(Screen.width/2); 
// centerY sits 45 px below the middle of the screen.
centerY=(int)(Mathf.Round (Screen.height/2)+45);
if(Screen.width>Screen.height) joyOtstup=(int)Mathf.Round(Screen.height/30); else joyOtstup=(int)Mathf.Round(Screen.width/30);
// This places the right pad's right edge, and the lower pad's bottom edge, joyOtstup px from the
// screen edge. With a width of 800, a margin of 15, a size of 80 and a gap of 5, joyX is 660 and
// the right edge is at 785.
joyX=(int)Mathf.Round(Screen.width-joyOtstup-1.5f*joy_tol-joy_pus);
joyY=(int)Mathf.Round(Screen.height-joyOtstup-1.5f*joy_tol-joy_pus);
joy_tol = PlayerPrefs.GetInt ("joy_tol",0);
// When nothing is stored, the size defaults to a sixth of the shorter screen side, clamped to
// 60..100. For example, a height of 480 gives 80.
if(joy_tol==0)
	{
	if(Screen.width>Screen.height) joy_tol=(int)Mathf.Round(Screen.height/6); else joy_tol=(int)Mathf.Round(Screen.width/6);
	if(joy_tol<60) joy_tol=60;
	if(joy_tol>100) joy_tol=100;
	}
}

/// <summary>
/// Runs after Awake, so joyOtstup is already set. For example, a height of 480, a margin of 16 and
/// a gap of 5 give (480−32−10)/3=146.
/// </summary>
public virtual void Start() 
{
	levelsec=0;
	CylTrigger.motor = false;
	CylTrigger.toup = true;
	CylTrigger.waitact = true;
	CylTrigger.indicator = 0;
	if(Screen.width>Screen.height) joy_maxtol=(int)Mathf.Round((Screen.height-2*joyOtstup-2*joy_pus)/3); else joy_maxtol=(int)Mathf.Round((Screen.width-2*joyOtstup-2*joy_pus)/3);
	if(joy_maxtol<60) joy_maxtol=60;
}

/// <summary>
/// The scene is reloaded only when the saved level is not the running scene. MAXLevel only ever
/// grows. Both joystick objects must exist, or the .transform access throws.
/// </summary>
public virtual void Awake()
{
userlevel = PlayerPrefs.GetInt ("Level", 0);
userlang = PlayerPrefs.GetInt ("Lang", 0); 
if(Application.loadedLevel!=userlevel) Application.LoadLevel (userlevel);
if(PlayerPrefs.GetInt ("MAXLevel", 0)<userlevel) PlayerPrefs.SetInt ("MAXLevel", userlevel);
usermaxlevel = PlayerPrefs.GetInt ("MAXLevel", 0);
lJoj=GameObject.Find("LeftJoystick").transform;
rJoj=GameObject.Find("RightJoystick").transform;
userjoy = PlayerPrefs.GetInt ("joytype",0);
joySettings();
}

/// <summary>
/// A parse error or a missing key is swallowed. Fields assigned before the failure keep their new
/// values, and the rest stay unchanged.
/// </summary>
public virtual void userlogin(string jsonString)
{
      try{
      JsonData UserData = JsonMapper.ToObject(jsonString);
      userID = Int32.Parse(UserData["ID"].ToString ());
  	  username = UserData["name"].ToString ();
	  userlevel = Int32.Parse(UserData["level"].ToString ());
	  userlife = Int32.Parse(UserData["life"].ToString ());
      }catch(Exception){}  
}

//every game frame
public virtual void Update()
{
// A size change starts about 31 frames of layout recomputation. After that the new size is
// recorded. Awake's call sets the counter to 1, so the first frames also recompute.
if(userscr_width!=Screen.width || userscr_height!=Screen.height || joySettmp>0)
{
joySettings();
if(joySettmp>30)
	{
	joySettmp=0;
	userscr_width=Screen.width;
	userscr_height=Screen.height;
	}
}
if(gameMode)
{
 // With timeScale 0 outside the game, deltaTime-driven motion freezes.
 Time.timeScale = 1;
 levelsec+=Time.deltaTime;
 // For example, 125.7 seconds gives mm 2 and ss 5, which shows as "02:05".
 mm=Mathf.FloorToInt(levelsec/60);
 if(mm<10) levelsectxt="0"+mm+":"; else levelsectxt=""+mm+":";
 ss=Mathf.FloorToInt(levelsec-mm*60);
 if(ss<10) levelsectxt=levelsectxt+"0"+ss; else levelsectxt=levelsectxt+""+ss;
 // Modes 0 and 3 put both joysticks at x 100, the same as in the menu. Mode 1 moves only the left
 // one to 0, and mode 2 moves both to 0.
 if(userjoy==0) {
	lJoj.position=new Vector3(100, lJoj.position.y, lJoj.position.z);
	rJoj.position=new Vector3(100, rJoj.position.y, rJoj.position.z);}
 if(userjoy==1) {
	lJoj.position=new Vector3(0, lJoj.position.y, lJoj.position.z);
	rJoj.position=new Vector3(100, rJoj.position.y, rJoj.position.z);}
 if(userjoy==2) {
	lJoj.position=new Vector3(0, lJoj.position.y, lJoj.position.z);
	rJoj.position=new Vector3(0, rJoj.position.y, rJoj.position.z);}
 if(userjoy==3) {
	lJoj.position=new Vector3(100, lJoj.position.y, lJoj.position.z);
	rJoj.position=new Vector3(100, rJoj.position.y, rJoj.position.z);}
}
else
{
 Time.timeScale = 0;
 lJoj.position=new Vector3(100, lJoj.position.y, lJoj.position.z);
 rJoj.position=new Vector3(100, rJoj.position.y, rJoj.position.z);
}
// Escape leaves the game, and timeScale drops to 0 on the next Update.
if(Input.GetKeyDown(KeyCode.Escape)) gameMode=false;
}

//on game interface
public virtual void OnGUI() 
{ 
levelStyle.fontSize=18; 
levelStyle.fontStyle = FontStyle.Bold; 
levelStyle.normal.textColor = Color.white;
// Scene index 0 is shown as Level 1.
GUI.Label (new Rect (10, 95, btn_width, btn_height), translate("Level: ", "Уровень: ")+(Application.loadedLevel+1), levelStyle); 
GUI.Label (new Rect (10, 115, btn_width, btn_height), levelsectxt, levelStyle); 
GUI.skin = customSkin;

// This page is entered with gameMode true, so the game keeps running and the arrows are drawn at
// their new size while they are adjusted.
if(menuMode=="joysettings")
	{
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(1, 6), btn_width, btn_height), translate("Back", "Назад"))) {gameMode=false;menuMode="options";}
	levelStyle.fontSize=18; 
	GUI.Box (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(2, 6), btn_width, btn_height), translate("Size:", "Размер стрелок:"));
	tmpint=joy_tol;
	joy_tol = (int)GUI.HorizontalSlider(new Rect (centerX-Mathf.Round(btn_width/2)+10 , YPlace(2, 6)+Mathf.Round(btn_height/2), btn_width-20, Mathf.Round(btn_height/2)), joy_tol, 40, joy_maxtol);
	// Reset stores 0 so that joySettings falls back to the default size. It also recomputes that
	// default and the cross centre here.
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(3, 6), btn_width, btn_height), translate("Reset Arrows", "Сбросить настройки")))
		{
		PlayerPrefs.SetInt("joy_tol",0);
		if(Screen.width>Screen.height) joy_tol=(int)Mathf.Round(Screen.height/6); else joy_tol=(int)Mathf.Round(Screen.width/6);
		if(joy_tol<60) joy_tol=60;
		if(joy_tol>100) joy_tol=100;
		joyX=(int)Mathf.Round(Screen.width-joyOtstup-1.5f*joy_tol-joy_pus);
		joyY=(int)Mathf.Round(Screen.height-joyOtstup-1.5f*joy_tol-joy_pus);
		}
	// Any slider change is saved at once, and the cross is re-anchored to the bottom-right margin.
	if(tmpint!=joy_tol) {
	PlayerPrefs.SetInt("joy_tol",joy_tol);
	tmpint=joy_tol;
	joyX=(int)Mathf.Round(Screen.width-joyOtstup-1.5f*joy_tol-joy_pus);
	joyY=(int)Mathf.Round(Screen.height-joyOtstup-1.5f*joy_tol-joy_pus);
	}
	}
if(gameMode){
// Both values are cleared on each OnGUI call, so they stay 0 unless a finger is on a pad.
keyforward=0;
keyright=0;
if(BallController.isAndroidMode) {
//joystick
if(userjoy<2)
{
// The four pads form a cross around (joyX, joyY), each offset by joy_tol+joy_pus. With joyX 660,
// joyY 380, a size of 80 and a gap of 5, the up pad is at (620, 255).
joy_up = new Rect(Mathf.Round(joyX-0.5f*joy_tol), Mathf.Round(joyY-1.5f*joy_tol-joy_pus), joy_tol, joy_tol);
joy_down = new Rect(Mathf.Round(joyX-0.5f*joy_tol), Mathf.Round(joyY+0.5f*joy_tol+joy_pus), joy_tol, joy_tol);
joy_left = new Rect(Mathf.Round(joyX-1.5f*joy_tol-joy_pus), Mathf.Round(joyY-0.5f*joy_tol), joy_tol, joy_tol);
joy_right = new Rect(Mathf.Round(joyX+0.5f*joy_tol+joy_pus), Mathf.Round(joyY-0.5f*joy_tol), joy_tol, joy_tol);
GUI.DrawTexture(joy_up, tx_up);
GUI.DrawTexture(joy_down, tx_down);
GUI.DrawTexture(joy_right, tx_right);
GUI.DrawTexture(joy_left, tx_left);

int fingerCount = Input.touchCount;
for (int i = 0; i < fingerCount; i++) {
Touch touch = Input.GetTouch(i);
// Touch y counts from the bottom, but GUI rectangles count from the top, so y is flipped.
Vector2 TouchPos = new Vector2(touch.position.x, Screen.height - touch.position.y);
// This box covers the whole cross. A touch in a corner or a gap sets nothing. With several fingers
// on pads, the last matching finger sets each axis.
if(touch.position.x>joyX-1.5f*joy_tol-joy_pus && touch.position.x<joyX+1.5f*joy_tol+joy_pus &&
Screen.height-touch.position.y>joyY-1.5f*joy_tol-joy_pus && Screen.height-touch.position.y<joyY+1.5f*joy_tol+joy_pus)
	{
	if(joy_up.Contains(TouchPos)) keyforward=1;
	if(joy_down.Contains(TouchPos)) keyforward=-1;
	if(joy_right.Contains(TouchPos)) keyright=1;
	if(joy_left.Contains(TouchPos)) keyright=-1;
	}
	else
	{
	// In mode 0, touches outside the cross turn the camera by 0.15 times their frame delta, with y
	// inverted. Mode 1 ignores them.
	if(userjoy==0)
		{
		//Camera
		BallController.x+=touch.deltaPosition.x*0.15f;
		BallController.y-=touch.deltaPosition.y*0.15f;
		}
	}
}
}

// In mode 3 no pads are drawn, and every touch turns the camera. Mode 2 draws nothing in this
// block.
if(userjoy==3)
{
//Touch
int fingerCount = Input.touchCount;
for (int i = 0; i < fingerCount; i++) {
	Touch touch = Input.GetTouch(i);
	//Camera
	BallController.x+=touch.deltaPosition.x*0.15f;
	BallController.y-=touch.deltaPosition.y*0.15f;}
}
}
}
else
{
//in menu
levelStyle.fontSize=12; 
levelStyle.normal.textColor = Color.white; 
GUI.Label (new Rect (5, Screen.height-40, 200, 50), translate("Balance v2.5", "Баланс v2.5"), levelStyle); 
GUI.Label (new Rect (5, Screen.height-27, 200, 50), translate("[BETA: Levels will be more! Stay tuned!]", "Добавлена возможность прохождения уровней на время!"), levelStyle); 
GUI.Label (new Rect (5, Screen.height-15, 200, 50), translate("We look forward to your suggestions for the development of game on our site.", "Ждем Ваших предложений по развитию игры на нашем сайте."), levelStyle); 
if(menuMode=="main")
{
	// Start loads scene index 0, while Resume only unpauses the current scene.
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(1, 7), btn_width, btn_height), translate("Start Game", "Старт игры"))) {Application.LoadLevel (0);gameMode=true;}
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(2, 7), btn_width, btn_height), translate("Resume Game", "Продолжить игру"))) gameMode=true;
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(3, 7), btn_width, btn_height), translate("Levels", "Уровни"))) menuMode="levels";
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(4, 7), btn_width, btn_height), translate("Results", "Результаты"))) menuMode="top";
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(5, 7), btn_width, btn_height), translate("Options", "Настройки"))) menuMode="options";
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(6, 7), btn_width, btn_height), translate("Website", "Сайт игры"))) Application.OpenURL("http://game.example/");
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(7, 7), btn_width, btn_height), translate("Exit", "Выход"))) Application.Quit();
}

if(menuMode=="levels")
{	
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(1, 7), btn_width, btn_height), translate("Back", "Назад"))) menuMode="main";
	
	// Rows 1..6 are drawn at slots 2..7 under Back. In each row, j counts down from i*6, and x
	// falls as j rises, so the labels increase left to right. Row 1 shows 1..6 ending at
	// centerX+width/3.
	for (i=1; i<7; i++) 
	for (j=0; j<6; j++) 
	{
		tmplvl=i*6-j;
		// tmplvl counts from 1 and usermaxlevel is a scene index, so only levels already reached
		// get a button.
		if(tmplvl<=usermaxlevel+1)
		if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/6)*j+Mathf.Round(btn_width/3), YPlace(i+1, 7), Mathf.Round(btn_width/6), btn_height), tmplvl+ ""))
		{
		userlevel=tmplvl-1;
		PlayerPrefs.SetInt ("Level", userlevel);
		Application.LoadLevel (userlevel);
		}
	}
}
	
if(menuMode=="top")
{	
	topplace1=(int)YPlace(2, 7);
	// The box spans six button slots. Entries are 20 px rows, so a height of 330 shows 15 rows,
	// and the scrollbar runs from 0 to 32−15=17.
	topplace2=(int)(YPlace(7, 7)-YPlace(1, 7));
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(1, 7), btn_width, btn_height), translate("Back", "Назад"))) menuMode="main";
	GUI.Box (new Rect (centerX-Mathf.Round(btn_width/2) ,topplace1, btn_width, topplace2), translate("Best results", "Лучшие результаты"));

	vSbarValue = Mathf.FloorToInt(GUI.VerticalScrollbar (new Rect(centerX+Mathf.Round(btn_width/2) - 25, topplace1+10, 50, topplace2-20), vSbarValue, 1.0f, 0.0f, 32-Mathf.FloorToInt((topplace2-20)/20)));

	j=0;
	for (i=(int)vSbarValue; i<vSbarValue+Mathf.FloorToInt((topplace2-20)/20); i++) 
	{
		// A stored time of 0, or a missing key, shows "No data". Keys are indexed from 0.
		if(PlayerPrefs.GetInt("TimeLevel"+i,0)!=0) 
		{
			// A stored 95 seconds shows as "01:35".
			mm=Mathf.FloorToInt((PlayerPrefs.GetInt("TimeLevel"+i)/60));
			if(mm<10) tmpstr="0"+mm+":"; else tmpstr=""+mm+":";
			ss=Mathf.FloorToInt((PlayerPrefs.GetInt("TimeLevel"+i)-mm*60));
			if(ss<10) tmpstr=tmpstr+"0"+ss; else tmpstr=tmpstr+""+ss;
		}
		else tmpstr=translate("No data", "Нет данных");
		GUI.Label (new Rect(centerX-Mathf.Round(btn_width/2)+20, topplace1+j*20+20, btn_width-40,20), translate("Level ", "Уровень ")+(i+1)+". "+translate("Time: ", "Время: ")+ tmpstr);
		j++;
	}
}
	
if(menuMode=="options")
{
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(1, 8), btn_width, btn_height), translate("Back", "Назад"))) menuMode="main";
	string[] optionsS = new string[]{translate("Arrows and Camera (touch)", "Стрелки и Камера (touch)"), translate("Arrows and Camera (joy)", "Стрелки и Камера (джойстик)"),translate("Old joystick", "Старый джойстик"),translate("G-Sensor (Accelerometer)", "G-сенсор (Акселерометр)") };
	tmpoptions=userjoy;
	// The four control modes fill slots 2 to 5, and their index is userjoy. A change is saved at
	// once.
	userjoy = GUI.SelectionGrid(new Rect(centerX-Mathf.Round(btn_width/2), YPlace(2, 8), btn_width, 4*btn_height), userjoy, optionsS, 1);
	if(userjoy!=tmpoptions) 
		{
		PlayerPrefs.SetInt("joytype",userjoy);
		tmpoptions=userjoy;
		}
	string[] optionsL = new string[]{"English", "Русский" };
	tmpoptions=userlang;
	userlang = GUI.SelectionGrid(new Rect(centerX-Mathf.Round(btn_width/2), YPlace(6, 8), btn_width, 2*btn_height), userlang, optionsL, 1);
	if(userlang!=tmpoptions) 
		{
		PlayerPrefs.SetInt("Lang",userlang);
		tmpoptions=userjoy;
		}
	// Only the two arrow modes, 0 and 1, offer the size page. It opens with gameMode on.
	if(userjoy<2)
	if(GUI.Button (new Rect (centerX-Mathf.Round(btn_width/2) , YPlace(8, 8), btn_width, btn_height), translate("Arrows Settings", "Настроить стрелки")))
		{
		menuMode="joysettings";
		gameMode=true;
		}
	}
}

} 
}
