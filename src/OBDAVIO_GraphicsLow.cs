/*
 * Highlights a button while the quality level index is 0. Awake keeps the image's starting sprite
 * as the off state, and Update swaps sprites each frame.
 */
using UnityEngine;

public class OBDAVIO_GraphicsLow : MonoBehaviour {

	UnityEngine.UI.Image image;
	public Sprite onSprite;
	Sprite offSprite;

	void Awake (){
		image = GetComponent<UnityEngine.UI.Image>();
		offSprite = image.sprite;
	}

	void Update(){
		if(QualitySettings.GetQualityLevel() == 0){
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
