using UnityEngine;

/// <summary>
/// On each player car: coins, energy, speed and over-speed coins, pickups, and the controller
/// switch messages.
/// </summary>
public class OBDAVIO_PlayerHandler : MonoBehaviour {

	public int totalCoins;
	public float totalEnergy = 100f;
	public float speed;	//km/h.
	public int overSpeedCoins;

	public float energyConsumption = 0.0046f;	//Energy per second for each km/h: a full battery lasts about a minute at 360 km/h.
	public float overSpeedCoinsPerSecond = 10f;

	Rigidbody rigid;
	float overSpeedTime;

	void Awake (){
		rigid = GetComponent<Rigidbody>();
	}

	void Update (){
		speed = rigid.velocity.magnitude * 3.6f;

		//Reaching 0 ends the round once; a refill lets it run down again.
		if(totalEnergy > 0){
			totalEnergy = Mathf.Max(0, totalEnergy - speed * energyConsumption * Time.deltaTime);
			if(totalEnergy == 0){
				OBDAVIO_GameplayHandler.Instance.GameOver(OBDAVIO_GameplayHandler.GameOverState.OutOfBattery);
			}
		}

		//Over-speed coins grow while fast and are paid in when the car slows down.
		if(speed >= OBDAVIO_Properties.Instance.minimumSpeedForOverSpeed){
			overSpeedTime += Time.deltaTime;
			overSpeedCoins = (int)(overSpeedTime * overSpeedCoinsPerSecond);
		}else if(overSpeedTime > 0){
			totalCoins += overSpeedCoins;
			overSpeedCoins = 0;
			overSpeedTime = 0;
		}
	}

	public void EnableController (){
		if(GetComponent<RCC_CarControllerV3>())
			GetComponent<RCC_CarControllerV3>().canControl = true;
	}

	public void DisableController (){
		if(GetComponent<RCC_CarControllerV3>())
			GetComponent<RCC_CarControllerV3>().canControl = false;
	}

	void OnTriggerEnter (Collider other){
		GameObject pickup = other.gameObject;

		if(pickup.tag == "TwentyFiveCoins"){
			totalCoins += 25;
		}else if(pickup.tag == "FiftyCoins"){
			totalCoins += 50;
		}else if(pickup.tag == "HundredCoins"){
			totalCoins += 100;
		}else if(pickup.tag == "FiveHundredCoins"){
			totalCoins += 500;
		}else if(pickup.tag == "Battery"){
			totalEnergy = 100;
		}else if(pickup.GetComponent<OBDAVIO_MagicBox>()){
			totalCoins += (int)pickup.GetComponent<OBDAVIO_MagicBox>().score;
		}else{
			return;
		}

		pickup.SetActive(false);
	}

}
