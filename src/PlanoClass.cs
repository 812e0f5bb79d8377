/*
 * Sets a texture as the main texture of this object's Renderer material.
 */
using UnityEngine;

public class PlanoClass : MonoBehaviour {

	public void ChangeTheme(Texture theme){
		GetComponent<Renderer>().material.mainTexture = theme;
	}
}
