using UnityEngine;

/// <summary>
/// Highway mode: a traffic car the player has passed moves ahead again onto a random lane.
/// </summary>
public class OBDAVIO_TrafficPooling : MonoBehaviour {

	private static OBDAVIO_TrafficPooling _Instance;

	public static OBDAVIO_TrafficPooling Instance{
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_TrafficPooling>();
			}
			return _Instance;
		}
	} 

	public Transform playerVehicle;
	public Transform[] trafficCars;
	public Transform[] lines;	//Lanes.
	public float distance = 300f;	//Farthest a car is placed ahead of the player.

	void Update (){
		if(!playerVehicle)
			return;

		for(int i = 0; i < trafficCars.Length; i++){
			if(playerVehicle.position.z - trafficCars[i].position.z > 20){
				trafficCars[i].position = new Vector3(lines[Random.Range(0, lines.Length)].position.x, trafficCars[i].position.y, playerVehicle.position.z + Random.Range(100f, distance));
			}
		}
	}

}
