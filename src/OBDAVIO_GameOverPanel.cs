/*
 * Scene singleton found lazily; Show fills the title and score texts, for example "You Win" with
 * the coin total from OBDAVIO_GameplayHandler.
 */
using UnityEngine;

public class OBDAVIO_GameOverPanel : MonoBehaviour {

	public UnityEngine.UI.Text titleText;
	public UnityEngine.UI.Text scoreText;

	private static OBDAVIO_GameOverPanel _Instance;

	public static OBDAVIO_GameOverPanel Instance{ 
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_GameOverPanel>();
			}
			return _Instance;
		}
	} 

	void Start (){
	}
	
	public void Show (string text, int score){
		titleText.text = text;
		scoreText.text = score.ToString();
	}

}
