using UnityEngine;

/// <summary>
/// One toggle button for each control scheme; the choice is kept in PlayerPrefs "ControllerType", 0
/// for touch and 1 for tilt.
/// </summary>
public class OBDAVIO_ControllerType : MonoBehaviour {

	public enum controllerType{keypad, accelerometer};
	public controllerType _controllerType;

	public Sprite enabledTexture;
	Sprite defaultTexture;
	UnityEngine.UI.Image image;


	void Awake ()
	{
		// The sprite set in the editor is taken as the unselected look, so the Image must exist
		// before Awake runs.
		defaultTexture = GetComponent<UnityEngine.UI.Image>().sprite;
		image = GetComponent<UnityEngine.UI.Image>();
	}

	/// <summary>
	/// Saves the choice and also tells a car that already exists, so the switch takes effect in the
	/// middle of a round.
	/// </summary>
	public void Check (){
		//If user want to control with touch buttons.
		if(_controllerType == controllerType.keypad){
			PlayerPrefs.SetInt("ControllerType", 0);
			//If player vehicle is spawned just now.
			if(GameObject.FindGameObjectWithTag("Player")){
				GameObject.FindGameObjectWithTag("Player").SendMessage("DisableAccelerometer", SendMessageOptions.DontRequireReceiver);
			}
		} 

		//If user want to control with accelerometer sensor.
		if(_controllerType == controllerType.accelerometer){
			PlayerPrefs.SetInt("ControllerType", 1);
			//If player vehicle is spawned just now.
			if(GameObject.FindGameObjectWithTag("Player")){
				GameObject.FindGameObjectWithTag("Player").SendMessage("EnableAccelerometer", SendMessageOptions.DontRequireReceiver);
			}
		} 
	} 

	/// <summary>
	/// Polls every frame so both buttons update when either one changes the shared key; a missing
	/// key counts as touch.
	/// </summary>
	void Update(){
		//If user want touch buttons, but button texture is not enabled texture. Assign enabled texture to it.
		if(PlayerPrefs.GetInt("ControllerType", 0) == 0 && _controllerType == controllerType.keypad && image.sprite != enabledTexture){
			image.sprite = enabledTexture;
		}

		//If user want accelerometer, but touch buttons texture is not default texture. Assign default texture to it.
		if(PlayerPrefs.GetInt("ControllerType", 0) == 1 && _controllerType == controllerType.keypad && image.sprite != defaultTexture){
			image.sprite = defaultTexture;
		}

		//If user want accelerometer, but button texture is not enabled texture. Assign enabled texture to it.
		if(PlayerPrefs.GetInt("ControllerType", 0) == 1 && _controllerType == controllerType.accelerometer && image.sprite != enabledTexture){
			image.sprite = enabledTexture;
		}

		//If user want touch buttons, but accelerometer texture is not default texture. Assign default texture to it.
		if(PlayerPrefs.GetInt("ControllerType", 0) == 0 && _controllerType == controllerType.accelerometer && image.sprite != defaultTexture){
			image.sprite = defaultTexture;
		}
	} 

}
