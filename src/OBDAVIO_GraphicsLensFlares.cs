using UnityEngine;

/// <summary>
/// A missing "LensFlares" key counts as on, so the first press turns flares off.
/// </summary>
public class OBDAVIO_GraphicsLensFlares : MonoBehaviour {

	UnityEngine.UI.Image sprite;
	public Sprite onSprite;
	Sprite offSprite;

	void Awake (){
		sprite = GetComponent<UnityEngine.UI.Image>();
		offSprite = sprite.sprite;
	}

	/// <summary>
	/// The new setting is applied only when the gameplay scene next runs Awake.
	/// </summary>
	public void Check (){
		if(PlayerPrefs.GetInt("LensFlares", 1) == 0){
			PlayerPrefs.SetInt("LensFlares", 1);
		} else {
			PlayerPrefs.SetInt("LensFlares", 0);
		}
	}


	void Update(){
		if(PlayerPrefs.GetInt("LensFlares", 1) == 1){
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
