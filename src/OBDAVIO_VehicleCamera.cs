using UnityEngine;

/// <summary>
/// Follows the player car from behind at distance and height, looking at it.
/// </summary>
public class OBDAVIO_VehicleCamera : MonoBehaviour {

	public static OBDAVIO_VehicleCamera instance;

	public Transform playerCar;
	public float distance = 6f;
	public float height = 2f;
	public bool reverseCam = true;	//Sits in front of the car while it moves backward.

	void Awake (){
		instance = this;
	}

	public void SetPlayerCar (GameObject player){
		playerCar = player.transform;
	}

	void LateUpdate (){
		if(!playerCar)
			return;

		Vector3 back = playerCar.forward * -1f;
		Rigidbody rigid = playerCar.GetComponent<Rigidbody>();
		// Moving backward (velocity against forward) puts the camera in front; without a Rigidbody
		// it stays behind.
		if(reverseCam && rigid && Vector3.Dot(rigid.velocity, playerCar.forward) < 0){
			back = playerCar.forward;
		}

		// With the defaults, the camera sits 6 units behind and 2 up.
		transform.position = playerCar.position + back * distance + Vector3.up * height;
		transform.LookAt(playerCar);
	}

}
