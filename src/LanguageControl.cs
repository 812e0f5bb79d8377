/*
 * Loads the menu and win texts from an XML asset and cycles the language on request. Awake takes
 * the language names from the element names under the document's last top-level node, restores the
 * saved index, shows that index's image and fills the labels; ChangeLanguage advances the index
 * with wraparound, saves it and refills.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class LanguageControl : MonoBehaviour {
	public TextAsset xmlDefinition;
	public GameObject[] langImage;
	public Text[] menu;
	public Text[] win;
	
	private int currentLang;
	private AudioSource myAudioSource;
	private string[] languages;
	private Language language;
	
	void Awake(){
		myAudioSource = GetComponent<AudioSource> ();
		int i = 0;
		currentLang = PlayerPrefs.GetInt ("language");
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml(xmlDefinition.text);
		XmlNodeList tempList = xmlDoc.LastChild.ChildNodes;
		
		languages = new string[tempList.Count];
		
		foreach (XmlNode element in tempList){
			languages[i] = element.Name;
			i++;
		}
		
		i = 0;
		// langImage needs one entry for each language index, since the current index is switched
		// on below.
		while (i < langImage.Length) {
			langImage[i].SetActive(false);
			i++;
		}
		
		langImage [currentLang].SetActive (true);
		UpdateLanguage ();
		
	}
	
	void UpdateLanguage(){
		language = new Language(xmlDefinition.text, languages[currentLang], false);
		
		for (int labelNumber = 0; labelNumber < menu.Length; labelNumber++) {
			// Labels are looked up by position with the keys "menu0", "menu1" and so on, so the
			// order of the menu and win arrays must match the XML keys.
			menu[labelNumber].text = language.getString("menu"+labelNumber);
		}
		for (int labelNumber = 0; labelNumber < win.Length; labelNumber++) {
			win[labelNumber].text = language.getString("win"+labelNumber);
		}

	}
		
	public void ChangeLanguage(){
		myAudioSource.Play ();
		
		langImage [currentLang].SetActive (false);
		
		currentLang++;
		if(currentLang == languages.Length){
			currentLang = 0;
		}
		
		langImage [currentLang].SetActive (true);
		
		PlayerPrefs.SetInt ("language", currentLang);
		
		UpdateLanguage ();
	}
}
