/*
 * Keeps a set of coin objects spread ahead of the player on randomly chosen spawn lines. When
 * OBDAVIO_GameplayHandler raises OnPlayerSpawned, the player transform is stored and one copy of
 * each coin prefab is created under this object. From then on, every frame moves any coin that is
 * too far away or already behind the player to a fresh spot ahead, and reactivates it. Nothing
 * moves until playerVehicle is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class OBDAVIO_CoinsPooling : MonoBehaviour {

	private static OBDAVIO_CoinsPooling _Instance;

	/// <summary>
	/// Finds the scene instance on first access and caches it; returns null if none exists.
	/// </summary>
	public static OBDAVIO_CoinsPooling Instance{
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_CoinsPooling>();
			}
			return _Instance;
		}
	}

	public Transform playerVehicle;
	public GameObject[] coins;
	public Transform[] trafficCarsSpawnLines; //Spawn lines.

	public int poolableCount = 5;
	 
	public float distance = 10f;
	
	//Pooled objects lists.
	public List<GameObject> pooledObjects = new List<GameObject>();

	void OnEnable ()
	{ 
		OBDAVIO_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
	} 


	void GameplayHandler_OnPlayerSpawned (OBDAVIO_PlayerHandler player)
	{
		playerVehicle = player.transform;
		Initializing();
	}
	 
	/// <summary>
	/// Appends to pooledObjects on every call, so each spawn event adds coins.Length more
	/// instances.
	/// </summary>
	public void Initializing (){ 
		
		//Initial positioning for each coin.
		//For each pooled objects.
    	for(int i=0; i<coins.Length; i++){ 
			//Process coin assets.
    		GameObject tempObject= Instantiate(coins[i]);
			tempObject.transform.parent = transform;
			tempObject.transform.localPosition = Vector3.zero;

			// The int overload of Random.Range excludes its upper bound, so z lands 100 to 4999
			// units ahead of the player; y keeps the parent's height.
			tempObject.transform.position = new Vector3(trafficCarsSpawnLines[Random.Range(0, trafficCarsSpawnLines.Length)].position.x, tempObject.transform.position.y, playerVehicle.position.z + (Random.Range(100, 5000)));

    		pooledObjects.Add(tempObject);
    	} 
	}
	
    void Update (){ 
        AnimateObjects();
    }
	 
    void AnimateObjects (){ 
		if(!playerVehicle)
			return;

        //For each pooled objects. ( coins )
        for (int i = 0; i < coins.Length; i++){ 
        	// Only the first coins.Length entries of pooledObjects are checked.
        	float dist = Vector3.Distance(playerVehicle.position, pooledObjects[i].transform.position);

            //If coin is farther than the distance. Assign new position.
            if (dist > distance) {
				pooledObjects[i].transform.position = new Vector3(trafficCarsSpawnLines[Random.Range(0, trafficCarsSpawnLines.Length)].position.x, pooledObjects[i].transform.position.y, playerVehicle.position.z + (Random.Range(100, 5000)));
        		pooledObjects[i].SetActive(true);
            }
			
			//If player has passed the coin.
			else if(playerVehicle.position.z - pooledObjects[i].transform.position.z > 20){ 
				// Reached only when the coin is within distance but more than 20 units behind the
				// player on z.
				pooledObjects[i].transform.position = new Vector3(trafficCarsSpawnLines[Random.Range(0, trafficCarsSpawnLines.Length)].position.x, pooledObjects[i].transform.position.y, playerVehicle.position.z + (Random.Range(100, 5000)));
        		pooledObjects[i].SetActive(true);
			} 
        } 
    }


	void OnDisable ()
	{ 
		OBDAVIO_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
	} 

}
