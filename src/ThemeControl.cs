/*
 * Keeps the chosen texture theme and applies it to every active object tagged "plano" through
 * PlanoClass.ChangeTheme; the previous and next buttons wrap around the themes array and save the
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeControl : MonoBehaviour {

	public GameObject[] rubikCubes;
	public Text themeText;
	public Texture[] themes;

	private AudioSource myAudioSource;
	private GameObject[] planos;
	private int theme;

	void Start () {

		myAudioSource = GetComponent<AudioSource> ();
		theme = PlayerPrefs.GetInt ("theme");
		themeText.text = ""+(theme+1);
		UpdateTheme ();
	}

	public void UpdateTheme(){
		// The label shows the index plus one, so theme 0 reads as 1.
		themeText.text = ""+(theme+1);
		// The search runs on every update, so objects activated since, such as a newly selected
		// cube model, also get the theme.
		planos = GameObject.FindGameObjectsWithTag ("plano");
		for (int planoCount = 0; planoCount < planos.Length; planoCount++) {
			planos[planoCount].GetComponent<PlanoClass>().ChangeTheme(themes[theme]);
		}
	}

	public void PrevTheme(){
		myAudioSource.Play ();
		theme--;
		if (theme == -1) {
			theme = themes.Length-1;
		}
		PlayerPrefs.SetInt ("theme", theme);
		UpdateTheme ();
	}

	public void NextTheme(){
		myAudioSource.Play ();
		theme++;
		if(theme == themes.Length){
			theme = 0;
		}
		PlayerPrefs.SetInt ("theme", theme);
		UpdateTheme ();
	}
}
