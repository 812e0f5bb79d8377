/*
 * Drives the main menu: which cube model is shown, the continue button and best time, and the new
 * game, help and settings panels. It shares the mode through the static cube and the "modo"
 * preference, and hands off to GameControl to start, continue or rebuild a cube. menuActive is
 * true while the plain menu is up; when a panel is open and no game is running or finished, the
 * exit button closes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour {

	public GameObject[] rubikCubes;
	public GameObject menu, menuPanel, continueButton, newGamePanel, settingsPanel, helpPanel;
	public GameObject[] helpPages;
	public Image[] cubeImages;
	public Color color1, color2;

	public Text bestTimeMenu;

	public ThemeControl themeControl;
	public GameControl gameControl;
	public AdMobControl adMobControl;

	private AudioSource myAudioSource;
	private bool menuActive = true;

	private GameObject activePanel;
	private int help;

	/// <summary>
	/// Mirrors the "modo" preference; it selects the model and suffixes the save keys read in
	/// UpdateMenu.
	/// </summary>
	public static int cube;

	void Start () {
		
		myAudioSource = GetComponent<AudioSource> ();
		
		cube = PlayerPrefs.GetInt ("modo");
		
		rubikCubes [cube].SetActive (true);
		cubeImages [cube].color = color1;
		
		LoadMenu();
	}

	void Update () {
		if ( !gameControl.gameStarted && 
			 !gameControl.gameEnded && 
			 Input.GetButtonDown ( "exit" ) && 
			 !menuActive 
		   ) {
			ClosePanel();
		}
	}

	public void LoadMenu(){

		adMobControl.ShowBanner (); //Para que salga al principio

		menuActive = true;
		UpdateMenu ();
		menu.SetActive (true);
		menuPanel.SetActive (true);
		settingsPanel.SetActive (false);
		helpPanel.SetActive (false);
		newGamePanel.SetActive (false);
	}
	
	void UpdateMenu(){
		continueButton.SetActive (false);
		// Continue appears only when this mode has a save.
		if (PlayerPrefs.GetInt ("saved"+cube) == 1) {
			continueButton.SetActive (true);
		}
		// A best time of 0 means none recorded, since PlayerPrefs returns 0 for a missing key.
		int bestTime = PlayerPrefs.GetInt("bestTime"+cube);
		if(bestTime > 0)
			bestTimeMenu.text = ""+GenericFunctions.GetTime(bestTime);
		else
			bestTimeMenu.text = "- : -";
	}
	
	public void LoadGame(){
		ClickButton ();
		menuActive = false;
		menu.SetActive (false);
		// StartGame only resumes the timer and game UI; the pieces were already restored by
		// LoadCube.
		gameControl.StartGame ();
	}
	
	void ClickButton(){
		myAudioSource.Play ();
	}

	//	BOTONES EN LA NEW GAME PANEL

	public void ClosePanel(){
		menuActive = true;
		ClickButton ();
		menuPanel.SetActive (true);
		activePanel.SetActive(false);
	}
	
	public void LoadNewGame(){
		menuActive = false;

		// With a save for this mode, a confirmation panel opens first, because starting over saves
		// the new scramble in its place; otherwise the game starts at once.
		if (PlayerPrefs.GetInt ("saved" + cube) == 1) {
			ClickButton();
			activePanel = newGamePanel;
			activePanel.SetActive(true);
		}
		else {
			NewGame ();
		}
	}

	public void NewGame(){
		ClickButton ();
		menuActive = false;
		menu.SetActive (false);
		newGamePanel.SetActive (false);
		gameControl.NewGame ();
	}

	//	BOTONES PARA EL PANEL DE HELP

	public void LoadHelp(){
		menuActive = false;
		ClickButton ();

		// Help always opens on the first of its two pages.
		help = 0;
		helpPages [0].SetActive (true);
		helpPages [1].SetActive (false);
		activePanel = helpPanel;
		activePanel.SetActive (true);
		helpPanel.SetActive (true);
		menuPanel.SetActive (false);
	}

	public void PrevHelp(){
		ClickButton ();
		helpPages [help].SetActive (false);
		help--;
		helpPages [help].SetActive (true);
	}

	public void NextHelp(){
		ClickButton ();
		helpPages [help].SetActive (false);
		help++;
		helpPages [help].SetActive (true);
	}

	//	BOTONES PARA EL PANEL DE SETTINGS
	
	public void LoadSettings(){
		menuActive = false;
		ClickButton ();
		activePanel = settingsPanel;
		activePanel.SetActive (true);
		menuPanel.SetActive (false);
	}
	
	public void PlayStore(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.teldeno.RubiksCube");
	}

	/// <summary>
	/// Does nothing when the mode is already selected. The new index is stored in "modo" before
	/// gameControl.LoadCube, which reads it, and the theme is reapplied after the new model is
	/// activated, since UpdateTheme only finds active objects by tag.
	/// </summary>
	public void ChangeCube(int cambio){
		if (cambio != cube) {
			ClickButton();
			rubikCubes[cube].SetActive (false);
			cubeImages[cube].color = color2;
			cube = cambio;
			rubikCubes[cube].SetActive (true);
			themeControl.UpdateTheme();
			cubeImages[cube].color = color1;
			PlayerPrefs.SetInt ("modo", cube);

			gameControl.LoadCube();
			UpdateMenu();
		}
	}

}
