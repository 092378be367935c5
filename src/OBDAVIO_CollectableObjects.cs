using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sorts child pickups into lists by name, tags each one, and spins the ones near the player.
/// </summary>
public class OBDAVIO_CollectableObjects : MonoBehaviour {

	Transform player;
	float distance;
	public string batteryName="Battery Name";
	public string twentyFiveDollarsName="25 Coins Name";
	public string fiftyDollarsName="50 Coins Name";
	public string hundredDollarsName="100 Coins Name";
	public string fiveHundredDollarsName="500 Coins Name";

	public List<Transform> collectableObjects = new List<Transform>();
	public List<Transform> batteries = new List<Transform>();
	public List<Transform> fiftyDollars = new List<Transform>();
	public List<Transform> twentyFiveDollars = new List<Transform>();
	public List<Transform> hundredDollars = new List<Transform>();
	public List<Transform> fiveHundredDollars = new List<Transform>();

	public float objectRotateSpeed=100f;

	// Use this for initialization
	void Start () {
		InitializeObjects();
		StartCoroutine("AnimateObjects");
	}

	/// <summary>
	/// Matching is by exact name, so a child whose name matches none of the five names stays
	/// untagged but still rotates.
	/// </summary>
	void InitializeObjects (){
		//Obtain all collectable objects.
		foreach(Transform child in transform){
			collectableObjects.Add (child);
		}

		//Specify collectable batteries.
		foreach(Transform child in collectableObjects){
			if(child.name == batteryName){
				batteries.Add(child);
				child.tag = "Battery";
			}
		}

		//Specify collectable 25 coins.
		foreach(Transform child in collectableObjects){
			if(child.name == twentyFiveDollarsName){
				twentyFiveDollars.Add(child);
				child.tag = "TwentyFiveCoins";
			}
		}

		//Specify collectable 50 coins.
		foreach(Transform child in collectableObjects){
			if(child.name == fiftyDollarsName){
				fiftyDollars.Add(child);
				child.tag = "FiftyCoins";
			}
		}

		//Specify collectable 100 coins.
		foreach(Transform child in collectableObjects){
			if(child.name == hundredDollarsName){
				hundredDollars.Add(child);
				child.tag = "HundredCoins";
			}
		}

		//Specify collectable 500 coins.
		foreach(Transform child in collectableObjects){
			if(child.name == fiveHundredDollarsName){
				fiveHundredDollars.Add(child);
				child.tag = "FiveHundredCoins";
			}
		} 

	} 
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator AnimateObjects (){
		while(true){
		// Ticks every 0.04 seconds instead of every frame, so each tick turns 0.04 s worth of
		// objectRotateSpeed per second.
		yield return new WaitForSeconds(0.04f);

		//Assign player.
		if(!player){
			// Throws if no object tagged Player exists when this tick runs.
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}
				
		//Animate all collectable objects.
		for(int i=0; i<collectableObjects.Count; i++){
				if(collectableObjects[i].gameObject.activeSelf){
					distance = Vector3.Distance(collectableObjects[i].transform.position, player.position);

					// Only pickups within 50 units of the player rotate.
					if(distance < 50){
						collectableObjects[i].transform.Rotate(Vector3.up * objectRotateSpeed * 0.04f);
					}
				}
		}
	} //While.
	} //Enumerator.

}
