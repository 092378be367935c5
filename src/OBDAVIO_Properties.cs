using UnityEngine;

/// <summary>
/// The game's settings, read by the menus and the gameplay handler.
/// </summary>
public class OBDAVIO_Properties : MonoBehaviour {

	private static OBDAVIO_Properties _Instance;

	public static OBDAVIO_Properties Instance{
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_Properties>();
			}
			return _Instance;
		}
	} 

	public float timeScale = 1f;
	public bool _1MMoneyForTesting = false;
	public float minimumSpeedForOverSpeed = 100f;	//km/h.

}
