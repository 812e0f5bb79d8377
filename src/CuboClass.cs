using UnityEngine;

/// <summary>
/// One piece of a cube. Its keys name it by the local position it starts at, since pieces share
/// names, and end with the cube index like GameControl's keys.
/// </summary>
public class CuboClass : MonoBehaviour {

	public int[] colors;

	private string key;

	void Awake(){
		key = transform.localPosition.x + "," + transform.localPosition.y + "," + transform.localPosition.z + "_";
	}

	public void SaveGame(){
		Vector3 angles = transform.localRotation.eulerAngles;
		PlayerPrefs.SetFloat ("posx" + key + MenuControl.cube, transform.localPosition.x);
		PlayerPrefs.SetFloat ("posy" + key + MenuControl.cube, transform.localPosition.y);
		PlayerPrefs.SetFloat ("posz" + key + MenuControl.cube, transform.localPosition.z);
		PlayerPrefs.SetFloat ("rotx" + key + MenuControl.cube, angles.x);
		PlayerPrefs.SetFloat ("roty" + key + MenuControl.cube, angles.y);
		PlayerPrefs.SetFloat ("rotz" + key + MenuControl.cube, angles.z);
	}

	public void LoadGame(){
		transform.localPosition = new Vector3 (PlayerPrefs.GetFloat ("posx" + key + MenuControl.cube),
		                                      PlayerPrefs.GetFloat ("posy" + key + MenuControl.cube),
		                                      PlayerPrefs.GetFloat ("posz" + key + MenuControl.cube));
		transform.localRotation = Quaternion.Euler (PlayerPrefs.GetFloat ("rotx" + key + MenuControl.cube),
		                                           PlayerPrefs.GetFloat ("roty" + key + MenuControl.cube),
		                                           PlayerPrefs.GetFloat ("rotz" + key + MenuControl.cube));
	}
}
