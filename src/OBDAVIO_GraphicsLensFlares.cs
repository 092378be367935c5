/*
 * Toggle button for the LensFlares preference: Check flips it between 1 and 0, treating a missing
 * key as 1, and Update shows onSprite while it is 1.
 */
using UnityEngine;

public class OBDAVIO_GraphicsLensFlares : MonoBehaviour {

	UnityEngine.UI.Image image;
	public Sprite onSprite;
	Sprite offSprite;

	void Awake (){
		image = GetComponent<UnityEngine.UI.Image>();
		offSprite = image.sprite;
	}

	public void Check (){
		if(PlayerPrefs.GetInt("LensFlares", 1) == 0){
			PlayerPrefs.SetInt("LensFlares", 1);
		} else {
			PlayerPrefs.SetInt("LensFlares", 0);
		}
	}


	void Update(){
		if(PlayerPrefs.GetInt("LensFlares", 1) == 1){
			if(image.sprite != onSprite){
				image.sprite = onSprite;
			}
		} else {
			if(image.sprite != offSprite){
				image.sprite = offSprite;
			}
		} 
	} 
	
}
