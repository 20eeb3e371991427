/*
 * Each test starts the example program through Game in a fresh temporary folder, sometimes with
 * PlayerPrefs lines seeded (a space in the prefs string becomes a line break) or with --keyboard.
 * It then types commands and checks the screen text printed after each, the PlayerPrefs.txt the
 * program writes, or vectors read back with show. Commands such as click, touch, tilt, axis, key
 * or enter each run two frames of 1/60 s, so the speeds and turns asserted here are sums over
 * those frames. The userlogin test alone builds a Menu in the test process and calls it by
 * SendMessage, with no host running.
 */
using System;
using UnityEngine;
using Xunit;

// One test a job of the game (shared/jobs.md), played through the example's scene and commands.
public class JobTests {
	/// <summary>
	/// Distance from the origin, where Build leaves the ball, so for the camera's position it is
	/// the distance from an unmoved ball.
	/// </summary>
	static double Length (float[] v) => Math.Sqrt (v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
	/// <summary>
	/// Angle in degrees of a sine: for a camera position, y over the distance is the sine of its
	/// pitch; for a quaternion turned about one axis from identity, that axis's component is the
	/// sine of half the turn, so this gives half the angle.
	/// </summary>
	static double Degrees (double sine) => Math.Asin (sine) * 180 / Math.PI;

	[Fact]
	public void StartShowsTheMainMenuWhoseButtonsWork () {
		using var game = new Game ();
		// The pattern needs the seven buttons on consecutive lines in this order, after "Level: 1"
		// and the version, with any lines between those.
		Assert.Matches ("Level: 1\n(.*\n)*.*v2.5\n(.*\n)*.*Start Game\n.*Resume Game\n.*Levels\n.*Results\n.*Options\n.*Website\n.*Exit\n", game.Screen);
		// The host's OpenURL prints the address as an output line, which is read back with the
		// screen that follows the click.
		Assert.Contains ("http://game.example/", game.Click ("Website"));
		game.Click ("Exit");
		// Ended waits up to 10 seconds for the program to exit after Exit.
		Assert.True (game.Ended);
	}

	[Fact]
	public void PlayRunsTheClockAndEscapeStopsIt () {
		using var game = new Game ();
		game.Click ("Start Game");
		// wait 75.4 runs Math.Round(75.4 * 60) = 4524 frames; with the click's two frames the
		// clock is past 75 s and short of 76, shown as 01:15.
		Assert.Contains ("01:15", game.Do ("wait 75.4"));
		Assert.Contains ("Start Game", game.Do ("key Escape"));
		// Five more seconds behind the menu still show 01:15, so the clock stands still while the
		// menu is up.
		Assert.Contains ("01:15", game.Do ("wait 5"));
		game.Click ("Resume Game");
		// One more second plus the click's frames bring the clock to about 76.4 s, so 01:16
		// appears.
		Assert.DoesNotContain ("Start Game", game.Do ("wait 1"));
		Assert.Contains ("01:16", game.Screen);
	}

	[Fact]
	public void LevelsOffersThoseReachedInRowsOfSixAndLoadsTheChoice () {
		using var game = new Game ("MAXLevel=7");
		game.Click ("Levels");
		// Index 1 of a rect is its y: buttons 1 and 6 share a row, and 7 starts lower.
		Assert.Equal (game.RectOf ("Button", "1")[1], game.RectOf ("Button", "6")[1]);
		Assert.True (game.RectOf ("Button", "7")[1] > game.RectOf ("Button", "6")[1]);
		Assert.DoesNotContain (") 9\n", game.Screen);
		Assert.Contains ("Level: 8", game.Click ("8"));
		Assert.Contains ("Level=7", game.Prefs);
	}

	[Fact]
	public void ResultsShowTheKeptTimesAndScroll () {
		using var game = new Game ("TimeLevel0=75");
		game.Click ("Results");
		Assert.Contains ("Best results", game.Screen);
		// 75 kept seconds show as one minute and fifteen seconds.
		Assert.Contains ("Level 1. Time: 01:15", game.Screen);
		Assert.Contains ("Level 2. Time: No data", game.Screen);
		float[] bar = game.RectOf ("Scrollbar");
		// A click height - 1 pixels down the bar hits its last pixel, which Slide turns into the
		// bar's bottom value, scrolling the list to its end at level 32.
		game.ClickIn (bar, 1, bar[3] - 1);
		Assert.DoesNotContain ("Level 1.", game.Screen);
		Assert.Contains ("Level 32. Time: No data", game.Screen);
	}

	[Fact]
	public void OptionsSaveTheControlTypeAndTheLanguage () {
		using var game = new Game ();
		game.Click ("Options");
		Assert.Contains ("Arrows Settings", game.Screen);
		// Choose clicks the middle of the option's cell; "Old joystick" saves joytype=2 and
		// removes the Arrows Settings button.
		Assert.DoesNotContain ("Arrows Settings", game.Choose ("Old joystick"));
		Assert.Contains ("joytype=2", game.Prefs);
		// The Russian entry saves Lang=1 and redraws the labels in Russian, which the next two
		// asserts look for.
		game.Choose ("Русский");
		Assert.Contains ("Назад", game.Screen);
		Assert.Contains ("Старый джойстик", game.Screen);
		Assert.Contains ("Lang=1", game.Prefs);
	}

	[Fact]
	public void ArrowSettingsResizeAndResetTheArrows () {
		using var game = new Game ();
		game.Click ("Options");
		game.Click ("Arrows Settings");
		Assert.Contains ("Back", game.Screen);
		// Index 2 of a rect is its width: the arrows start at 80 pixels.
		Assert.Equal (80, game.RectOf ("Texture")[2]);
		float[] slider = game.RectOf ("Slider", "80");
		// One pixel in from the slider's right edge is its last pixel, which Slide maps to its
		// right value; the saved joy_tol=146 and the 146-pixel texture show that value.
		game.ClickIn (slider, slider[2] - 1, 1);
		Assert.Contains ("joy_tol=146", game.Prefs);
		Assert.Equal (146, game.RectOf ("Texture")[2]);
		game.Click ("Reset Arrows");
		Assert.Contains ("joy_tol=80", game.Prefs);
		Assert.Equal (80, game.RectOf ("Texture")[2]);
	}

	[Fact]
	public void ArrowsPushTheBallAndAFingerOutsideThemTurnsTheCamera () {
		using var game = new Game ();
		game.Click ("Start Game");
		// The first Texture on screen is taken as the up arrow.
		float[] up = game.RectOf ("Texture");
		game.ClickIn (up, 1, 1);
		// The touch is given in GUI pixels from the top left; the host flips its y by
		// Screen.height, 480 here, and the touch stays held until another touch or release.
		game.Do ($"touch {up[0] + 40} {up[1] + 40}");
		float[] velocity = game.Show ("Ball", "velocity");
		Assert.Equal (-0.3, velocity[2], 3);
		Assert.Equal (0, velocity[0], 3);
		// This touch lies outside the arrows and moves 10 pixels a frame for two frames; with the
		// camera 15 from the ball and 10 degrees up, its x becomes 15 cos 10° sin 3°, the
		// cos(π/18) and sin(π/60) asserted below.
		game.Do ("touch 100 100 10 0");
		game.Do ("release");
		// 20 pixels of 0.15 degree turn the camera from 180 to 183 degrees.
		Assert.Equal (15 * Math.Cos (Math.PI / 18) * Math.Sin (Math.PI / 60), game.Show ("Main Camera", "position")[0], 3);
	}

	[Fact]
	public void RightStickPushesTheBallAndLeftStickTurnsTheCamera () {
		using var game = new Game ("joytype=2");
		game.Click ("Start Game");
		// y 330 becomes 480 - 330 = 150 in the right pad (640, 0, 160, 160): Joystick gives x (720
		// - 640) * 2 / 160 - 1 = 0 and y 150 * 2 / 160 - 1 = 0.875.
		game.Do ("touch 720 330");
		// 7/8 of the way up the right pad for two frames, forward being -Z while the camera looks at 180 degrees.
		Assert.Equal (-0.525, game.Show ("Ball", "velocity")[2], 3);
		game.Do ("release");
		float[] camera = game.Show ("Main Camera", "position");
		// y 400 becomes 80 in the left pad (0, 0, 160, 160): a push of 0.875 along x and 0 along
		// y, which moves the camera.
		game.Do ("touch 150 400");
		Assert.NotEqual (camera, game.Show ("Main Camera", "position"));
	}

	[Fact]
	public void TiltPushesTheBallPastItsDeadZone () {
		using var game = new Game ("joytype=3");
		// The tilt is set before Start Game so that it holds through the click's two frames; -0.5
		// on Z gives no speed.
		game.Do ("tilt 0 0 -0.5");
		game.Click ("Start Game");
		Assert.Equal (0, game.Show ("Ball", "velocity")[2], 3);
		game.Do ("tilt 0 0 -0.8");
		// 0.9 forward for two frames: 2 * 0.9 * 18 / 60.
		Assert.Equal (-0.54, game.Show ("Ball", "velocity")[2], 3);
	}

	[Fact]
	public void KeyboardAxesPushTheBallOnOtherPlatforms () {
		using var game = new Game (args: "--keyboard");
		game.Click ("Start Game");
		// Input.axes keeps a value until it is set again, so Vertical is held four frames and
		// Horizontal two: 1.2 = 4 × 0.3 along Z and -0.6 = 2 × -0.3 along X, 0.3 a frame for a
		// full axis.
		game.Do ("axis Vertical 1");
		game.Do ("axis Horizontal -1");
		Assert.Equal (new[] { -0.6f, 0, 1.2f }, game.Show ("Ball", "velocity"));
	}

	[Fact]
	public void CameraCirclesTheBallAtItsDistanceWithinItsPitch () {
		using var game = new Game ();
		game.Click ("Start Game");
		float[] camera = game.Show ("Main Camera", "position");
		Assert.Equal (15, Length (camera), 3);
		Assert.Equal (10, Degrees (camera[1] / 15), 2);
		game.Do ("screen 480 800");
		// On a portrait screen a drag of 1000 pixels a frame would turn far past the 80 degrees
		// asserted next, so the pitch stops at 80 while the distance becomes 20.
		game.Do ("touch 100 100 0 -1000");
		camera = game.Show ("Main Camera", "position");
		Assert.Equal (20, Length (camera), 3);
		Assert.Equal (80, Degrees (camera[1] / 20), 2);
	}

	[Fact]
	public void FinishSavesTheNextLevelAndItsTimeAndARestartComesBack () {
		using var game = new Game ();
		game.Click ("Start Game");
		// The click's two frames and 120 more make about 2.03 s, kept as 2 whole seconds under
		// TimeLevel0 for the level saved as 0, while Level and MAXLevel move on to 1.
		game.Do ("wait 2");
		Assert.Contains ("Level: 2", game.Do ("enter Finish"));
		Assert.Contains ("Start Game", game.Screen);
		Assert.Contains ("Level=1", game.Prefs);
		Assert.Contains ("MAXLevel=1", game.Prefs);
		Assert.Contains ("TimeLevel0=2", game.Prefs);
		game.Do ("quit");
		// A new process in the same folder reads the PlayerPrefs.txt left there, so it opens at
		// level 2.
		using var again = new Game (folder: game.Folder);
		Assert.Contains ("Level: 2", again.Screen);
	}

	[Fact]
	public void FinishingTheLastSceneGoesBackToTheFirstAndKeepsItsTime () {
		using var game = new Game ("Level=31");
		game.Click ("Start Game");
		game.Do ("wait 2");
		// The "\n" keeps "Level: 10" and above from matching.
		Assert.Contains ("Level: 1\n", game.Do ("enter Finish"));
		game.Click ("Results");
		float[] bar = game.RectOf ("Scrollbar");
		// Scrolls to the bottom, as in the Results test.
		game.ClickIn (bar, 1, bar[3] - 1);
		Assert.Contains ("Level 32. Time: 00:02", game.Screen);
	}

	[Fact]
	public void FallReloadsTheSceneAndShowsTheMenu () {
		using var game = new Game (args: "--keyboard");
		game.Click ("Start Game");
		game.Do ("axis Vertical 1");
		Assert.NotEqual (0, game.Show ("Ball", "position")[2]);
		Assert.Contains ("Start Game", game.Do ("enter Floor"));
		Assert.Contains ("Level: 1", game.Screen);
		// A ball back at the origin shows that the scene was built again, since Build leaves a new
		// ball's position at zero.
		Assert.Equal (new float[] { 0, 0, 0 }, game.Show ("Ball", "position"));
	}

	[Fact]
	public void LiftCountsThreeSecondsThenRisesAndNextLowersAtHalfSpeed () {
		using var game = new Game ();
		game.Click ("Resume Game");
		game.Do ("enter LiftTrigger");
		game.Do ("wait 1.5");
		// Color.red shows as RGBA(1, 0, 0, 1) and Color.white as RGBA(1, 1, 1, 1): after 1.5 s the
		// second indicator is lit and the third not yet.
		Assert.Contains ("RGBA(1, 0, 0, 1)", game.Show ("Ind2"));
		Assert.Contains ("RGBA(1, 1, 1, 1)", game.Show ("Ind3"));
		game.Do ("wait 20");
		// Build places the lift at 82.03; the range gives a little room above 111.
		Assert.InRange (game.Show ("Lift", "position")[1], 111, 111.04f);
		Assert.Contains ("RGBA(1, 1, 1, 1)", game.Show ("Ind1"));
		game.Do ("enter LiftTrigger");
		game.Do ("wait 5");
		// Precision 0 compares both values rounded to whole numbers, so about 108.5 to 109.5
		// passes.
		Assert.Equal (109, game.Show ("Lift", "position")[1], 0);
		game.Do ("wait 30");
		Assert.InRange (game.Show ("Lift", "position")[1], 82, 82.03f);
	}

	[Fact]
	public void PlatformRisesToItsTopAndNextLowersToItsBottom () {
		using var game = new Game ();
		game.Click ("Resume Game");
		game.Do ("enter PlatformTrigger");
		game.Do ("wait 5");
		// Build sets xy_down 0 and xy_up 5; the ranges accept stopping at a limit or slightly past
		// it.
		Assert.InRange (game.Show ("Platform", "position")[1], 5, 5.04f);
		game.Do ("enter PlatformTrigger");
		game.Do ("wait 10");
		Assert.InRange (game.Show ("Platform", "position")[1], -0.02f, 0);
	}

	[Fact]
	public void BarrelIsPushedAlongX () {
		using var game = new Game ();
		game.Click ("Resume Game");
		game.Do ("enter BarrelTrigger");
		float[] velocity = game.Show ("Barrel", "velocity");
		// AddForce adds force × 1/60 s, so the expected 50000 / 60 is what one AddForce of 50000
		// along X gives; velocity[1..] checks that Y and Z stay zero.
		Assert.Equal (50000 / 60f, velocity[0], 2);
		Assert.Equal (new float[] { 0, 0 }, velocity[1..]);
	}

	[Fact]
	public void RailTurnsWhileTheBallStays () {
		using var game = new Game ();
		game.Do ("enter RailTrigger");
		game.Do ("stay RailTrigger");
		game.Do ("stay RailTrigger");
		// sin(π/360) is the sine of 0.5°, half the turn, so the rail has turned 1 degree about Y
		// in all.
		Assert.Equal (Math.Sin (Math.PI / 360), game.Show ("Rail", "rotation")[1], 4);
	}

	[Fact]
	public void WheelAndRockTurnEachFrame () {
		using var game = new Game ();
		double wheel = Degrees (game.Show ("Wheel", "rotation")[2]), rock = Degrees (game.Show ("Rock", "rotation")[1]);
		game.Do ("wait 1");
		// wait 1 runs 60 frames; half-angles of 3 and 0.3 degrees mean the wheel turns 6 degrees a
		// second, 0.1 a frame, and the rock 0.6, 0.01 a frame, each about that axis alone.
		Assert.Equal (3, Degrees (game.Show ("Wheel", "rotation")[2]) - wheel, 2);
		Assert.Equal (0.3, Degrees (game.Show ("Rock", "rotation")[1]) - rock, 2);
	}

	[Fact]
	public void LightsSwitchAndFreeLookTurnsUntilEscape () {
		using var game = new Game ();
		game.Click ("Light1");
		Assert.Contains ("active False", game.Show ("Light1"));
		game.Click ("Light1");
		Assert.Contains ("active True", game.Show ("Light1"));
		game.Do ("axis Mouse Y 10");
		// (-0.7071, 0, 0, 0.7071) is a turn of -90 degrees about X.
		Assert.Equal (new[] { -0.7071f, 0, 0, 0.7071f }, game.Show ("Viewer", "rotation"));
		game.Do ("axis Vertical 1");
		// Turned so, the viewer's forward (0, 0, 1) points to world up (0, 1, 0), so moving
		// forward raises it, by 30 over the two frames.
		Assert.Equal (30, game.Show ("Viewer", "position")[1], 3);
		game.Do ("key Escape");
		game.Do ("axis Mouse Y -10");
		// After Escape a Mouse Y of -10 leaves the rotation as it was, so free look has stopped.
		Assert.Equal (new[] { -0.7071f, 0, 0, 0.7071f }, game.Show ("Viewer", "rotation"));
	}

	[Fact]
	public void UserloginFillsTheUserFromJsonOnly () {
		Menu menu = new GameObject ("Menu").AddComponent<Menu> ();
		// No host runs frames here; SendMessage finds userlogin, private or public, and passes it
		// the string.
		menu.gameObject.SendMessage ("userlogin", "{\"ID\":7,\"name\":\"Ann\",\"level\":3,\"life\":2}");
		Assert.Equal ((7, "Ann", 3, 2), (Menu.userID, Menu.username, Menu.userlevel, Menu.userlife));
		menu.gameObject.SendMessage ("userlogin", "not json");
		// A string that is not JSON leaves the earlier values of the static fields.
		Assert.Equal ((7, "Ann", 3, 2), (Menu.userID, Menu.username, Menu.userlevel, Menu.userlife));
	}

	[Fact]
	public void LayoutFollowsTheScreen () {
		using var game = new Game ();
		// wait 0.1 runs 6 frames.
		game.Do ("wait 0.1");
		Assert.Equal (new float[] { 243, 95, 315, 50 }, game.RectOf ("Button", "Start Game"));
		game.Do ("screen 1000 480 0");
		// With dpi 0, unknown, the button is 300 wide and centred: (1000 - 300) / 2 = 350.
		Assert.Equal (new float[] { 350, 105, 300, 48 }, game.RectOf ("Button", "Start Game"));
		game.Do ("screen 1000 300");
		// A screen command with two numbers keeps the dpi of 0 set before.
		Assert.Equal (26, game.RectOf ("Button", "Start Game")[3]);
		game.Click ("Options");
		game.Click ("Arrows Settings");
		game.Do ("screen 1200 600");
		Assert.Equal (new float[] { 975, 270, 100, 100 }, game.RectOf ("Texture"));
	}
}
