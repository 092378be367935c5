/*
 * Shows a message popup: ShowError activates content and sets infoText, and the Close coroutine
 * hides content after three seconds of scaled time. Reached through a lazily cached Instance.
 */
using UnityEngine;
using System.Collections;

public class OBDAVIO_Error : MonoBehaviour {

	public enum ErrorType{NotEnoughCoins, FreeCoins}

	public ErrorType errorType;

	public GameObject content;
	public UnityEngine.UI.Text infoText;

	private static OBDAVIO_Error _Instance;

	public static OBDAVIO_Error Instance{
		get{
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_Error>();
			}

			return _Instance;
		}
	} 
	
	void Awake (){
	}

	public void ShowError(string info, ErrorType type){
		content.SetActive(true);
		infoText.text = info;
	}


	IEnumerator Close(){
		yield return new WaitForSeconds(3);
		content.SetActive(false);
	}

}
