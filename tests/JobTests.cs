/*
 * Drives Host as a player would: each test starts from cleared preferences through Fresh, types
 * commands through Run and checks the printed screen, the saved preferences and the piece poses.
 * Building a new Host without clearing preferences plays a restart of the game with its saves
 * kept, which the save, continue and settings tests rely on. The helpers below build scenes, read
 * poses and play a solve from one turn away.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-ins hold static state (objects, time, input, preferences): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md, through the host of example/, as a player would.
/// </summary>
public class JobTests {

	/// <summary>
	/// The cube is stored under "modo" before the Host is built, so the scripts' Awake and Start
	/// see it.
	/// </summary>
	internal static Host Fresh(int cube = 0){
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("modo", cube);
		return new Host();
	}

	/// <summary>
	/// Only pieces whose parent is the cube object itself are counted.
	/// </summary>
	internal static CuboClass[] Pieces(Host host, int cube) =>
		host.behaviours.OfType<CuboClass>().Where(piece => piece.transform.parent == host.cubes[cube].transform).ToArray();

	/// <summary>
	/// Angles are rounded so tiny float differences don't break string equality; positions are
	/// printed unrounded, in behaviours order.
	/// </summary>
	internal static string Poses(Host host, int cube) => string.Join("|", Pieces(host, cube).Select(piece => {
		Vector3 angles = piece.transform.localRotation.eulerAngles;
		return piece.transform.localPosition + " " + new Vector3(Mathf.Round(angles.x), Mathf.Round(angles.y), Mathf.Round(angles.z));
	}));

	/// <summary>
	/// Only shown stickers, those of the cube on display, are checked.
	/// </summary>
	static void AssertShownStickersHaveTheme(Host host, int theme) =>
		Assert.All(host.behaviours.OfType<PlanoClass>().Where(p => p.gameObject.activeInHierarchy),
			p => Assert.Equal(host.themeControl.themes[theme], p.GetComponent<Renderer>().material.mainTexture));

	/// <summary>
	/// Plays the solved cube one quarter turn away and saves it, starts the game again, continues
	/// and drags the top row of the front face back.
	/// </summary>
	internal static Host SolveFromOneTurn(int cube, Action<Host> beforeContinue = null){
		Host host = Fresh(cube);
		host.menuControl.LoadGame();
		// One piece apart along x in the top row: the 2-cube drags from x -1 to 1 (spacing 2), the
		// 3-cube from -1 to 0 (spacing 1), the 4-cube from -3 to -1 (spacing 2, max 3).
		string left = cube == 2 ? "-3 3" : "-1 1", next = cube == 1 ? "0 1" : cube == 2 ? "-1 3" : "1 1";
		host.Run("drag " + left + " " + next);
		// Preferences are kept, so this Host starts as after a restart with the turned cube saved.
		host = new Host();
		// Lets a test check the restarted screen before continuing.
		beforeContinue?.Invoke(host);
		host.Run("continue");
		// The reverse drag undoes the first turn.
		host.Run("drag " + next + " " + left);
		return host;
	}

	[Fact]
	public void Job01_MenuAtStart_ShowsMenuBestTimeAndBanner(){
		Fresh();
		// 75 seconds shows as "1 : 15".
		PlayerPrefs.SetInt("bestTime0", 75);
		string screen = new Host().Screen();
		Assert.Contains("[new game]: New game", screen);
		Assert.DoesNotContain("[continue]", screen);
		Assert.Contains("[2x2x2] (chosen)", screen);
		Assert.Contains("best time: 1 : 15", screen);
		Assert.Contains("[banner ad]", screen);
		// Cube 1 has no best time saved, so dashes show.
		Assert.Contains("best time: - : -", Fresh(1).Screen());
	}

	[Fact]
	public void Job02_NewGame_ScramblesSavesStartsAndAsksFirstOverASave(){
		Host host = Fresh(2);
		Assert.Contains("timer: 0 : 00", host.Run("new game"));
		// At least one piece is turned away from zero after the scramble.
		Assert.Contains(Pieces(host, 2), piece => piece.transform.localRotation.eulerAngles != Vector3.zero);
		Assert.Equal(1, PlayerPrefs.GetInt("saved2"));
		host.Run("exit game");
		Assert.Contains("[yes]", host.Run("new game"));
		Assert.DoesNotContain("[yes]", host.Run("back"));
		host.Run("new game");
		Assert.Contains("timer: 0 : 00", host.Run("yes"));
	}

	[Fact]
	public void Job03_Continue_BringsBackTheSavedCubeAndTimeAfterARestart(){
		Host host = Fresh(1);
		host.Run("new game");
		host.Run("wait 3");
		string timer = host.gameControl.timerText.text, poses = Poses(host, 1);
		host.Run("exit game");
		host = new Host();
		// Poses match right after the restart, before "continue" is pressed.
		Assert.Equal(poses, Poses(host, 1));
		Assert.Contains("timer: " + timer, host.Run("continue"));
		// Only the seconds part is read, so this holds under one minute: a timer of "0 : 03"
		// expects "0 : 05" after 150 frames.
		Assert.Contains("timer: " + GenericFunctions.GetTime(int.Parse(timer.Split(" : ")[1]) + 2), host.Run("wait 2.5"));
	}

	[Fact]
	public void Job04_Timer_TicksOnceASecondAsMinutesAndSeconds(){
		Host host = Fresh();
		host.Run("new game");
		// 330 frames give five whole seconds.
		Assert.Contains("timer: 0 : 05", host.Run("wait 5.5"));
		Assert.Equal("1 : 15", GenericFunctions.GetTime(75));
	}

	[Fact]
	public void Job05_TurnALayer_ByADragPlaysTheMoveSoundAndSaves(){
		Host host = Fresh();
		host.Run("new game");
		host.Run("drag -1 1 1 1");
		Assert.Equal(host.gameControl.moveClip, host.gameControl.GetComponent<AudioSource>().lastPlayed);
		// A restarted Host shows the poses saved after the turn.
		Assert.Equal(Poses(host, 0), Poses(new Host(), 0));
	}

	[Fact]
	public void Job06_Spin_TurnsTheWholeCubeByMiddleMouseAndTwoFingers(){
		Host host = Fresh();
		host.Run("new game");
		string layers = Poses(host, 0);
		host.Run("spin 36 0");
		// eulerAngles gives angles in [0, 360), so a quarter turn the negative way reads 270.
		Assert.Equal(new Vector3(0, 270, 0), host.cubes[0].transform.localRotation.eulerAngles);
		// Two touches hold for one Frame only; Frame then clears them.
		Input.touches = new[] { new Vector2(0, 36), new Vector2(0, 36) };
		host.Frame();
		Assert.Equal(new Vector3(0, 270, 270), host.cubes[0].transform.localRotation.eulerAngles);
		Assert.Equal(layers, Poses(host, 0));
	}

	[Fact]
	public void Job07_Solve_PlaysWinClearsTheSaveShowsTheAdAndTheEndPanel(){
		Host host = SolveFromOneTurn(1);
		Assert.Equal(host.gameControl.winClip, host.gameControl.GetComponent<AudioSource>().lastPlayed);
		Assert.Equal(0, PlayerPrefs.GetInt("saved1"));
		string screen = host.Screen();
		Assert.Contains("[interstitial ad]", screen);
		Assert.Contains("title: 3x3x3", screen);
		Assert.Contains("best time: " + host.gameControl.finalTimeText.text, screen);
		// The seconds part equals the whole stored time only while the solve took under a minute.
		Assert.Equal(int.Parse(host.gameControl.finalTimeText.text.Split(" : ")[1]), PlayerPrefs.GetInt("bestTime1"));
		Assert.DoesNotContain("[continue]", host.Run("exit"));
	}

	[Fact]
	public void Job08_Leave_SavesFromAGameButNotFromTheEndPanel(){
		Host host = Fresh();
		host.Run("new game");
		Assert.Contains("[continue]", host.Run("exit game"));
		int saved = PlayerPrefs.GetInt("time0");
		host.Run("continue");
		host.Run("wait 2.5");
		Assert.Contains("[continue]", host.Run("exit"));
		// 2.5 seconds of waiting add two whole seconds to the saved time.
		Assert.Equal(saved + 2, PlayerPrefs.GetInt("time0"));
		host = SolveFromOneTurn(0);
		Assert.Contains("[new game]", host.Run("exit game"));
		Assert.Equal(0, PlayerPrefs.GetInt("saved0"));
	}

	[Fact]
	public void Job09_ChooseCube_ShowsItMarksItAndLoadsItsBestTime(){
		Fresh();
		PlayerPrefs.SetInt("bestTime2", 75);
		Host host = new Host();
		// The button name is the tag of cubes[2].
		string screen = host.Run("4x4x4");
		Assert.Contains("[4x4x4] (chosen)", screen);
		Assert.DoesNotContain("[2x2x2] (chosen)", screen);
		Assert.Contains("best time: 1 : 15", screen);
		Assert.True(host.cubes[2].activeSelf && !host.cubes[0].activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("modo"));
		AssertShownStickersHaveTheme(host, 0);
	}

	[Fact]
	public void Job10_Help_HasTwoPagesAndTheExitKeyClosesIt(){
		Host host = Fresh();
		Assert.Contains("[next]", host.Run("help"));
		Assert.Contains("[previous]", host.Run("next"));
		Assert.Contains("[next]", host.Run("previous"));
		Assert.DoesNotContain("helpPanel", host.Run("exit"));
	}

	[Fact]
	public void Job11_Settings_OpensAndTheExitKeyClosesIt(){
		Host host = Fresh();
		Assert.Contains("settingsPanel", host.Run("settings"));
		string screen = host.Run("exit");
		Assert.DoesNotContain("settingsPanel", screen);
		Assert.Contains("menuPanel", screen);
	}

	[Fact]
	public void Job12_Themes_WrapAreKeptAndCoverTheShownCube(){
		Host host = Fresh();
		host.Run("settings");
		// Going back from the first theme wraps to index 2, shown as "theme: 3".
		Assert.Contains("theme: 3", host.Run("previous theme"));
		Assert.Equal(2, PlayerPrefs.GetInt("theme"));
		AssertShownStickersHaveTheme(host, 2);
		Assert.Contains("theme: 1", host.Run("next theme"));
	}

	[Fact]
	public void Job13_Sound_TurnsTheEffectsOffAndOnAndIsKept(){
		Host host = Fresh();
		host.Run("settings");
		Assert.Contains("sound off", host.Run("sound"));
		host = new Host();
		// The SFXVol value is -80 with sound off and 0 with it on.
		Assert.True(host.soundControl.masterMixer.GetFloat("SFXVol", out float volume) && volume == -80);
		host.Run("settings");
		Assert.Contains("sound on", host.Run("sound"));
		Assert.True(host.soundControl.masterMixer.GetFloat("SFXVol", out volume) && volume == 0);
	}

	[Fact]
	public void Job14_Language_CyclesShowsItsFlagSetsTheTextsAndIsKept(){
		Host host = Fresh();
		host.Run("settings");
		string screen = host.Run("language");
		Assert.Contains("Spanish", screen);
		Assert.Contains("[rate]: Valorar", screen);
		Assert.Equal("¡Resuelto!", host.languageControl.win[0].text);
		host = new Host();
		Assert.Contains("[new game]: Nueva partida", host.Screen());
		host.Run("settings");
		Assert.Contains("English", host.Run("language"));
		Assert.Equal(0, PlayerPrefs.GetInt("language"));
	}

	[Fact]
	public void Job15_Rate_OpensTheStorePage(){
		Host host = Fresh();
		host.Run("settings");
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Application.OpenURL writes to the console, so Console.Out is captured around the click.
		Console.SetOut(output);
		host.Run("rate");
		Console.SetOut(console);
		Assert.Contains("open https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void Job16_Ads_BannerInTheMenuOnlyAndTheInterstitialAfterASolve(){
		Host host = Fresh();
		Assert.Contains("[banner ad]", host.Screen());
		Assert.DoesNotContain("[banner ad]", host.Run("new game"));
		Assert.Contains("[banner ad]", host.Run("exit game"));
		host = SolveFromOneTurn(0, restarted => Assert.DoesNotContain("[interstitial ad]", restarted.Screen()));
		Assert.Contains("[interstitial ad]", host.Screen());
		// Run closes an interstitial at the start of every command, so one command later it is
		// gone.
		Assert.DoesNotContain("[interstitial ad]", host.Run("wait 0.1"));
		// A second solve in the same session shows an interstitial again.
		host.Run("exit game");
		// A second solve in the same session: a turn and its reverse.
		host.menuControl.LoadGame();
		host.Run("drag -1 1 1 1");
		Assert.Contains("[interstitial ad]", host.Run("drag 1 1 -1 1"));
	}
}
