using UnityEngine;

/// <summary>
/// Shows the on sprite only while quality level 2 is active; the editor sprite serves as the off
/// sprite.
/// </summary>
public class OBDAVIO_GraphicsHigh : MonoBehaviour {

	UnityEngine.UI.Image sprite;
	public Sprite onSprite;
	Sprite offSprite;

	void Awake (){
		sprite = GetComponent<UnityEngine.UI.Image>();
		offSprite = sprite.sprite;
	}

	void Update(){
		if(QualitySettings.GetQualityLevel() == 2){
			if(sprite.sprite != onSprite){
				sprite.sprite = onSprite;
			}
		} else {
			if(sprite.sprite != offSprite){
				sprite.sprite = offSprite;
			}
		} 
	} 
	
}
