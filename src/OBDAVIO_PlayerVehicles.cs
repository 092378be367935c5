using UnityEngine;

/// <summary>
/// The player cars on sale; the array index is the vehicle index kept in PlayerPrefs.
/// </summary>
public class OBDAVIO_PlayerVehicles : MonoBehaviour {

	private static OBDAVIO_PlayerVehicles _Instance;

	public static OBDAVIO_PlayerVehicles Instance{
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_PlayerVehicles>();
			}
			return _Instance;
		}
	} 

	[System.Serializable]
	public class PlayerVehicle{
		public OBDAVIO_PlayerHandler vehicle;
		public float price;
		public bool unlocked;
		public bool selectableForArena;
		public bool selectableForHighway;
	}

	public PlayerVehicle[] vehicles;

}
