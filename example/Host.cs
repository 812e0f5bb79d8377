// The start: a console host that does the engine's part for the game's scripts. It makes the
// scene's objects in code (blank placeholder art), fills the scripts' fields, calls Awake, Start,
// Update and the due coroutines, feeds the typed input and shows the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Host {

	/// <summary>
	/// Every script added through Script, in the order added; Awake, Start, Update and the
	/// coroutines all run in this order, so the order of the calls below sets the order of the
	/// game's calls.
	/// </summary>
	public readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	/// <summary>
	/// Indexed by cube number: built with 2, 3 and 4 pieces a side.
	/// </summary>
	public readonly GameObject[] cubes = new GameObject[3];
	public readonly MenuControl menuControl;
	public readonly GameControl gameControl;
	public readonly AdMobControl adMobControl;
	public readonly ThemeControl themeControl;
	public readonly SoundControl soundControl;
	public readonly LanguageControl languageControl;

	/// <summary>
	/// Each button's label object with the action a click runs; Run finds a button here by name,
	/// and Show puts brackets round it.
	/// </summary>
	readonly List<(GameObject button, Action click)> buttons = new List<(GameObject, Action)>();
	/// <summary>
	/// Root of everything Screen prints; objects outside it, such as the cubes and the camera,
	/// never appear in the text.
	/// </summary>
	readonly GameObject screen;

	/// <summary>
	/// Clears the static state a previous Host left (objects, interstitial, time) but not
	/// PlayerPrefs, so building a second Host plays a restart of the game with its saves kept.
	/// </summary>
	public Host(){
		GameObject.all.Clear();
		InterstitialAd.onScreen = null;
		Time.time = 0;
		screen = new GameObject("screen");
		// AdMobControl is made first, so its Awake and Start run before the other scripts'.
		adMobControl = Control<AdMobControl>("ads");
		menuControl = Control<MenuControl>("menu control");
		themeControl = Control<ThemeControl>("theme control");
		gameControl = Control<GameControl>("game control");
		soundControl = Control<SoundControl>("sound control");
		languageControl = Control<LanguageControl>("language control");

		GameObject camera = new GameObject("camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.localPosition = new Vector3(0, 0, -10);
		// cube + 2 gives cubes of 2, 3 and 4 pieces a side.
		for (int cube = 0; cube < 3; cube++)
			cubes[cube] = Cube(cube + 2);

		// Only menu and menuPanel start shown; every other panel is added inactive and is skipped
		// by Show until a script activates it.
		GameObject menu = Add("menu", screen), menuPanel = Add("menuPanel", menu);
		Text newGame = Button("new game", menuPanel, menuControl.LoadNewGame), resume = Button("continue", menuPanel, menuControl.LoadGame);
		Text help = Button("help", menuPanel, menuControl.LoadHelp), settings = Button("settings", menuPanel, menuControl.LoadSettings);
		Image[] cubeImages = new Image[3];
		for (int cube = 0; cube < 3; cube++) {
			// A for loop's variable is one variable for all passes, so without this copy every
			// lambda would see 3.
			int chosen = cube;
			// The Image sits on the button's own object; Show marks the button "(chosen)" when its
			// colour equals color1.
			cubeImages[cube] = Button(cubes[cube].tag, menuPanel, () => menuControl.ChangeCube(chosen)).gameObject.AddComponent<Image>();
		}
		Text bestLabel = Label("best time label", menuPanel), bestTime = Label("best time", menuPanel);

		GameObject newGamePanel = Add("newGamePanel", menu, false);
		Text question = Label("question", newGamePanel);
		Button("yes", newGamePanel, menuControl.NewGame);
		Button("back", newGamePanel, menuControl.ClosePanel);

		GameObject helpPanel = Add("helpPanel", menu, false), page1 = Add("page 1", helpPanel), page2 = Add("page 2", helpPanel);
		Text help1 = Label("text", page1), help2 = Label("text", page2);
		Button("next", page1, menuControl.NextHelp);
		Button("previous", page2, menuControl.PrevHelp);

		GameObject settingsPanel = Add("settingsPanel", menu, false);
		GameObject sound = Button("sound", settingsPanel, soundControl.ChangeSound).gameObject;
		GameObject language = Button("language", settingsPanel, languageControl.ChangeLanguage).gameObject;
		Button("previous theme", settingsPanel, themeControl.PrevTheme);
		Text theme = Label("theme", settingsPanel);
		Button("next theme", settingsPanel, themeControl.NextTheme);
		Text rate = Button("rate", settingsPanel, menuControl.PlayStore);

		GameObject gameMenu = Add("gameMenu", screen, false);
		Text timer = Label("timer", gameMenu);
		Button("exit game", gameMenu, gameControl.ExitGame);
		GameObject winPanel = Add("winPanel", screen, false);
		Text solved = Label("solved", winPanel), title = Label("title", winPanel), timeLabel = Label("time label", winPanel);
		Text finalTime = Label("time", winPanel), bestTimeLabel = Label("best time label", winPanel), winBestTime = Label("best time", winPanel);
		Button("exit game", winPanel, gameControl.ExitGame);

		// All fields are filled before the Awake and Start calls at the end, so the scripts find
		// them set.
		menuControl.rubikCubes = cubes;
		(menuControl.menu, menuControl.menuPanel, menuControl.continueButton) = (menu, menuPanel, resume.gameObject);
		(menuControl.newGamePanel, menuControl.settingsPanel, menuControl.helpPanel) = (newGamePanel, settingsPanel, helpPanel);
		menuControl.helpPages = new[] { page1, page2 };
		menuControl.cubeImages = cubeImages;
		(menuControl.color1, menuControl.color2) = (new Color(1, 0.8f, 0, 1), new Color(1, 1, 1, 1));
		menuControl.bestTimeMenu = bestTime;
		(menuControl.themeControl, menuControl.gameControl, menuControl.adMobControl) = (themeControl, gameControl, adMobControl);

		(gameControl.moveClip, gameControl.winClip, gameControl.clickClip) = (Clip("move"), Clip("win"), Clip("click"));
		(gameControl.gameMenu, gameControl.timerText, gameControl.winPanel) = (gameMenu, timer, winPanel);
		(gameControl.finalTimeText, gameControl.bestTimeText, gameControl.winTitleText) = (finalTime, winBestTime, title);
		// A free object, not under screen or any cube.
		gameControl.rcRotation = new GameObject("rcRotation").transform;
		gameControl.rubikCubes = cubes.Select(cube => cube.transform).ToArray();
		(gameControl.menuControl, gameControl.adMobControl) = (menuControl, adMobControl);
		adMobControl.gameControl = gameControl;

		themeControl.rubikCubes = cubes;
		themeControl.themeText = theme;
		themeControl.themes = new[] { new Texture { name = "theme 1" }, new Texture { name = "theme 2" }, new Texture { name = "theme 3" } };

		soundControl.masterMixer = new AudioMixer();
		(soundControl.soundOnImg, soundControl.soundOffImg) = (Add("sound on", sound), Add("sound off", sound));

		// Read from the build output folder; a missing file throws here, before any script runs.
		languageControl.xmlDefinition = new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "languages.xml")) };
		languageControl.langImage = new[] { Add("English", language), Add("Spanish", language) };
		languageControl.menu = new[] { newGame, resume, help, settings, rate, bestLabel, question, help1, help2 };
		languageControl.win = new[] { solved, timeLabel, bestTimeLabel };

		// The engine's order: every Awake at load, then Start, with AdMobControl first and
		// MenuControl before ThemeControl, as the scripts were made in.
		behaviours.ForEach(behaviour => Call(behaviour, "Awake"));
		// Runs only after every Awake has finished.
		behaviours.ForEach(behaviour => Call(behaviour, "Start"));
	}

	/// <summary>
	/// Reads AdMobControl's private bannerView by reflection, so it depends on that field being set
	/// by the scripts' Awake or Start; Screen reads it on every call.
	/// </summary>
	public BannerView banner => (BannerView)typeof(AdMobControl).GetField("bannerView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(adMobControl);

	/// <summary>
	/// Finds the method by name, public or not, and calls it with no arguments; a script without
	/// that method is skipped through the null check.
	/// </summary>
	static void Call(MonoBehaviour behaviour, string method){
		behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
	}

	/// <summary>
	/// Each control object gets an AudioSource whose clip is the click clip.
	/// </summary>
	T Control<T>(string name) where T : MonoBehaviour, new(){
		GameObject owner = new GameObject(name);
		owner.AddComponent<AudioSource>().clip = Clip("click");
		return Script<T>(owner);
	}

	/// <summary>
	/// Only scripts added here get Awake, Start, Update and coroutine calls; a bare AddComponent
	/// would leave a script uncalled.
	/// </summary>
	T Script<T>(GameObject owner) where T : MonoBehaviour, new(){
		T behaviour = owner.AddComponent<T>();
		behaviours.Add(behaviour);
		return behaviour;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>
	/// SetParent keeps the new object's world pose, so positions are set after Add, as local values
	/// under the parent.
	/// </summary>
	static GameObject Add(string name, GameObject parent, bool active = true){
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		child.SetActive(active);
		return child;
	}

	/// <summary>
	/// Empty text makes Show print only the name until a script sets a string.
	/// </summary>
	static Text Label(string name, GameObject parent){
		Text label = Add(name, parent).AddComponent<Text>();
		label.text = "";
		return label;
	}

	/// <summary>
	/// A button is a label whose object is also registered with its click action.
	/// </summary>
	Text Button(string name, GameObject parent, Action click){
		Text label = Label(name, parent);
		buttons.Add((label.gameObject, click));
		return label;
	}

	/// <summary>
	/// n pieces a side at whole-number positions centred on 0, each with a collider, its colours
	/// and a sticker on each outer face; the three layers over the -z, +x and +y faces; the group.
	/// </summary>
	GameObject Cube(int n){
		// Name and tag read like "3x3x3"; the tag is also the name of that cube's menu button.
		GameObject cube = new GameObject(n + "x" + n + "x" + n);
		cube.tag = cube.name;
		cube.SetActive(false);
		// Pieces are 1 apart on the 3-cube and 2 apart otherwise: n = 3 gives max 1 and half 1.5;
		// n = 4 gives max 3 and half 4; n = 2 gives max 1 and half 2.
		float spacing = n == 3 ? 1 : 2, max = spacing * (n - 1) / 2, half = max + spacing / 2;
		for (int i = 0; i < n * n * n; i++) {
			// i is read as three base-n digits for x, y and z: n = 3, i = 5 gives digits 0, 1, 2,
			// so the piece sits at (-1, 0, 1).
			float[] at = { -max + i / (n * n) * spacing, -max + i / n % n * spacing, -max + i % n * spacing };
			// Counts coordinates on the outer shell: 3 for a corner, 2 for an edge.
			int outer = at.Count(c => Math.Abs(c) == max);
			GameObject piece = Add(outer == 3 ? "esquina" : outer == 2 ? "lado" : "pieza", cube);
			// Only the two corners with all coordinates -max or all +max get "esquina"; every
			// other piece, the other corners included, is tagged "cubo".
			piece.tag = at.All(c => c == -max) || at.All(c => c == max) ? "esquina" : "cubo";
			piece.transform.localPosition = new Vector3(at[0], at[1], at[2]);
			piece.AddComponent<BoxCollider>().size = new Vector3(spacing, spacing, spacing);
			List<int> colors = new List<int>();
			for (int axis = 0; axis < 3; axis++) {
				if (Math.Abs(at[axis]) != max)
					continue;
				// Faces are numbered 1 and 2 for x, 3 and 4 for y, 5 and 6 for z, the lower number
				// on the negative side: (-1, 0, 1) on the 3-cube gets {1, 6}.
				colors.Add(1 + 2 * axis + (at[axis] > 0 ? 1 : 0));
				GameObject sticker = Add("plano", piece);
				sticker.tag = "plano";
				sticker.AddComponent<Renderer>();
				// The Renderer is added before PlanoClass, since PlanoClass.ChangeTheme sets the
				// texture on it; inner pieces get no stickers.
				Script<PlanoClass>(sticker);
			}
			// The piece's script is added after its stickers, so in behaviours the stickers come
			// first.
			Script<CuboClass>(piece).colors = colors.ToArray();
		}
		// Thin boxes just outside three faces: n = 3 gives a 3 by 3 by 0.01 box at z -1.55. Each
		// 90 degree turn is about the box's own thin axis, so the face it covers stays the same.
		Layer(cube, new Vector3(0, 0, -half - 0.05f), Quaternion.Euler(0, 0, 90), new Vector3(2 * half, 2 * half, 0.01f));
		Layer(cube, new Vector3(half + 0.05f, 0, 0), Quaternion.Euler(90, 0, 0), new Vector3(0.01f, 2 * half, 2 * half));
		Layer(cube, new Vector3(0, half + 0.05f, 0), Quaternion.Euler(0, 90, 0), new Vector3(2 * half, 0.01f, 2 * half));
		Add("grupo", cube).tag = "grupo";
		return cube;
	}

	static void Layer(GameObject cube, Vector3 position, Quaternion rotation, Vector3 size){
		GameObject layer = Add("cara", cube);
		layer.tag = "cara";
		layer.transform.localPosition = position;
		layer.transform.localRotation = rotation;
		layer.AddComponent<BoxCollider>().size = size;
	}

	/// <summary>
	/// One frame: the time, Update on every active behaviour, the due coroutines; then the input of
	/// that frame is let go.
	/// </summary>
	public void Frame(){
		// Fixed 60 steps a second: wait 2.5 gives 150 frames.
		Time.deltaTime = 1 / 60f;
		Time.time += Time.deltaTime;
		// The active set is taken before any Update runs, so objects shown or hidden during this
		// frame's Updates don't change who is called this frame.
		behaviours.Where(behaviour => behaviour.gameObject.activeInHierarchy).ToList().ForEach(behaviour => Call(behaviour, "Update"));
		// Coroutines are resumed for every behaviour, active or not.
		behaviours.ForEach(behaviour => behaviour.RunCoroutines());
		// Presses, releases, axes and touches last one frame; mouseHeld and mousePosition stay
		// until a command changes them.
		Input.exitDown = false;
		(Input.mouseDown, Input.mouseUp, Input.mouseX, Input.mouseY, Input.touches) = (new bool[3], new bool[3], 0, 0, new Vector2[0]);
	}

	/// <summary>
	/// Runs count frames one after another.
	/// </summary>
	void Frames(int count){
		for (int frame = 0; frame < count; frame++)
			Frame();
	}

	/// <summary>
	/// Runs one typed command and returns the screen after it. An interstitial shown before is
	/// closed by it.
	/// </summary>
	public string Run(string command){
		// Any interstitial is closed at the start of every command, so it shows only in the screen
		// right after the command that opened it.
		InterstitialAd.onScreen = null;
		// An empty command leaves words empty and words[0] throws; Main passes only non-blank
		// lines.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The invariant culture makes "2.5" parse the same in every locale.
		float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
		switch (words[0]) {
		case "drag":
			// Press at the first point for one frame, hold at the second for 60 frames, release
			// for one frame: 62 frames in all.
			Input.mousePosition = new Vector3(Number(1), Number(2), 0);
			Input.mouseDown[0] = Input.mouseHeld[0] = true;
			Frame();
			Input.mousePosition = new Vector3(Number(3), Number(4), 0);
			Frames(60);
			Input.mouseHeld[0] = false;
			Input.mouseUp[0] = true;
			Frame();
			break;
		case "spin":
			// The middle button is held for one frame, with the two numbers as the mouse axes.
			Input.mouseHeld[2] = true;
			(Input.mouseX, Input.mouseY) = (Number(1), Number(2));
			Frame();
			Input.mouseHeld[2] = false;
			break;
		case "exit":
			Input.exitDown = true;
			Frame();
			break;
		case "wait":
			// Truncates: wait 0.1 gives 6 frames.
			Frames((int)(Number(1) * 60));
			break;
		default:
			// Matches the whole command, so names with spaces work; of two buttons with the same
			// name, such as "exit game", the first active one is taken. No match leaves the
			// tuple's default, whose action is null.
			Action click = buttons.FirstOrDefault(b => b.button.name == command && b.button.activeInHierarchy).click;
			if (click == null)
				return "no such button on screen: " + command + "\n";
			// One frame after the click lets Update and the coroutines react to it.
			click();
			Frame();
			break;
		}
		return Screen();
	}

	/// <summary>
	/// What shows: the UI objects on screen, buttons in brackets, each text after its name, the
	/// chosen cube marked; then the ads.
	/// </summary>
	public string Screen(){
		StringWriter text = new StringWriter();
		foreach (Transform child in screen.transform)
			Show(child, 0, text);
		// The banner line follows the whole UI tree, then the interstitial line.
		if (banner.shown)
			text.WriteLine("[banner ad]");
		if (InterstitialAd.onScreen != null)
			text.WriteLine("[interstitial ad]");
		return text.ToString();
	}

	void Show(Transform item, int depth, TextWriter text){
		GameObject shown = item.gameObject;
		// Parents are checked on the way down, so activeSelf is enough here.
		if (!shown.activeSelf)
			return;
		// Two spaces of indent per level.
		string line = new string(' ', 2 * depth) + (buttons.Any(b => b.button == shown) ? "[" + shown.name + "]" : shown.name);
		if (shown.GetComponent<Text>()?.text is string words && words != "")
			line += ": " + words;
		// An object without an Image gives null, which never equals color1.
		if (shown.GetComponent<Image>()?.color == menuControl.color1)
			line += " (chosen)";
		text.WriteLine(line);
		foreach (Transform child in item)
			Show(child, depth + 1, text);
	}

	/// <summary>
	/// Reads standard input until it ends, echoing each trimmed command before the screen it
	/// produces.
	/// </summary>
	static void Main(){
		Host host = new Host();
		Console.Write(host.Screen());
		for (string line; (line = Console.ReadLine()) != null; )
			if (line.Trim() != "")
				Console.Write("> " + line.Trim() + "\n" + host.Run(line.Trim()));
	}
}
