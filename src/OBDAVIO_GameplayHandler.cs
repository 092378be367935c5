/*
 * Sets up and runs one gameplay scene. It applies the time scale and lens-flare settings, picks an
 * arena stage, spawns the selected player vehicle and wires it to the camera, pooling or arena
 * systems for the current game type, and keeps spawning boost and missile pickups. Other scripts
 * reach it through the lazily found Instance and listen to the static OnPlayerSpawned and
 * OnPlayerDied events. UI buttons drive the end of a run: a pre-game-over panel, a revive by
 * respawning, or a game over panel shown after a delayed coroutine.
 */
using UnityEngine;
using System.Collections;

public class OBDAVIO_GameplayHandler : MonoBehaviour {

	private static OBDAVIO_GameplayHandler _Instance;

	public static OBDAVIO_GameplayHandler Instance{
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_GameplayHandler>();
			} 
			return _Instance;
		}
	} 

	internal OBDAVIO_PlayerHandler playerHandler;

	public enum GameType{freeRoamMode, highwayMode, arenaMode};
	public GameType _gameType;

	public enum DayType{day, night};
	public DayType _dayType;
	public Transform SpawnPointStage1;
	public Transform SpawnPointStage2;
	public Transform SpawnPointStage3;
	public Transform SpawnPointStage4;
	public Transform spawnPoint;

	internal GameObject[] playerCars;

	internal OBDAVIO_VehicleCamera vehicleCamera;

	/// <summary>
	/// Set true by every game-type branch of SpawnPlayer and by ContinueToGame, and false by
	/// GameOver.
	/// </summary>
	internal bool gameStarted;

	public enum GameOverState {OutOfBattery, GameOver, Win};
	GameOverState gameOverState;

	public float ChaseDistance;
	public float EnemyHealthDecreaseAmount=0.03f;
	public int MinEnemies=1;
	public int MaxEnemies=4;
	public GameObject BlastPrefab;
	public GameObject PreGameOverPanel;
	public Transform[] BoostPos;
	public GameObject BoostPrefab;
	public GameObject MissilePowerPrefab;
	float genTimer;
	GameObject newPlayerVehicle;
	/// <summary>
	/// Starts at 60, counts up with scaled time each frame, and is reset to 0 by ContinueToGame.
	/// </summary>
	float cooldownTimeForVideoAd = 60f;
	void Awake ()
	{
		Time.timeScale = OBDAVIO_Properties.Instance.timeScale;
		vehicleCamera = FindObjectOfType<OBDAVIO_VehicleCamera>();
		Light[] lights = FindObjectsOfType<Light>();
		
		// Flares stay on unless LensFlares is 0, the value OBDAVIO_GraphicsLensFlares writes when
		// toggled off; a missing key counts as 1.
		if(PlayerPrefs.GetInt("LensFlares", 1) == 0){
			foreach(Light child in lights){
				child.flare = null;
			}
			
			Camera[] cameras = FindObjectsOfType<Camera>();
			foreach(Camera child in cameras){
				if(child.GetComponent<FlareLayer>()){
					child.GetComponent<FlareLayer>().enabled = false;
				}
			}
		}
		// Range(0,5) gives 0 to 4, and 3 or 4 fall into the last branch, so stage 1 is picked for
		// three of the five values. This pick applies only to arena mode with CurrentMode 0;
		// otherwise spawnPoint keeps its inspector value.
		int stageIndex = Random.Range(0,5);
		if (PlayerPrefs.GetInt ("CurrentMode") == 0 && _gameType == GameType.arenaMode) {
			if (stageIndex == 0) {
				spawnPoint = SpawnPointStage1;
				OBDAVIO_ArenaHandler.Instance.wp = OBDAVIO_ArenaHandler.Instance.wp1;
				OBDAVIO_ArenaHandler.Instance.AICars = OBDAVIO_ArenaHandler.Instance.CarsStage1;
			} else if (stageIndex == 1) {
				spawnPoint = SpawnPointStage2;
				OBDAVIO_ArenaHandler.Instance.wp = OBDAVIO_ArenaHandler.Instance.wp2;
				OBDAVIO_ArenaHandler.Instance.AICars = OBDAVIO_ArenaHandler.Instance.CarsStage2;
			} else if (stageIndex == 2) {
				spawnPoint = SpawnPointStage3;
				OBDAVIO_ArenaHandler.Instance.wp = OBDAVIO_ArenaHandler.Instance.wp3;
				OBDAVIO_ArenaHandler.Instance.AICars = OBDAVIO_ArenaHandler.Instance.CarsStage3;
			} else {
				spawnPoint = SpawnPointStage1;
				OBDAVIO_ArenaHandler.Instance.wp = OBDAVIO_ArenaHandler.Instance.wp1;
				OBDAVIO_ArenaHandler.Instance.AICars = OBDAVIO_ArenaHandler.Instance.CarsStage1;
			}
		}
	}
	 
	void Start (){
		// SelectedVehicleIndex reads as 0 when unset and indexes OBDAVIO_PlayerVehicles vehicles.
		SpawnPlayer(PlayerPrefs.GetInt("SelectedVehicleIndex"));
		if(PlayerPrefs.GetInt("CurrentMode") == 1 && _gameType == GameType.arenaMode){
			OBDAVIO_ArenaHandler.Instance.HUDManagerAM.gameObject.GetComponent<bl_HudManager> ().LocalPlayer = newPlayerVehicle.transform;
		}
		// The first pickups appear 2 seconds in; after that Update waits 2.5 seconds between
		// spawns.
		genTimer = 2f;
	}

	void Update(){
		cooldownTimeForVideoAd += Time.deltaTime;
		genTimer -= Time.deltaTime;
		if (genTimer <= 0) {
			// Each spawn makes one boost and one missile pickup, each at an independently chosen
			// BoostPos, so both can land on the same point.
			GameObject boost = Instantiate (BoostPrefab);
			boost.transform.position = BoostPos [Random.Range (0, BoostPos.Length)].position;
			GameObject missilePower = Instantiate(MissilePowerPrefab);
			missilePower.transform.position = BoostPos [Random.Range (0, BoostPos.Length)].position;
			genTimer = 2.5f;
		}
	}

	
	void SpawnPlayer(int carIndex){
		//If game mode is regular mode. Spawn player car on regular spawn point.
		if(PlayerPrefs.GetInt("CurrentMode") == 0 || _gameType != GameType.arenaMode){
			newPlayerVehicle = Instantiate(OBDAVIO_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);
		} 
		//Otherwise spawn player car on the arena handler's spawn point.
		else { newPlayerVehicle = Instantiate(OBDAVIO_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject, OBDAVIO_ArenaHandler.Instance.Am_SpawnPoint.position, OBDAVIO_ArenaHandler.Instance.Am_SpawnPoint.rotation); 
			if(PlayerPrefs.GetInt("CurrentMode") == 1){
				OBDAVIO_ArenaHandler.Instance.HUDManagerAM.gameObject.GetComponent<bl_HudManager> ().LocalPlayer = newPlayerVehicle.transform;
			}
		}
		//Open controller.
		newPlayerVehicle.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver); //Open controls.

		//If day type is night enable lights.
		if(_dayType == DayType.night){
			newPlayerVehicle.SendMessage("EnableLights", SendMessageOptions.DontRequireReceiver); //Turn on vehicle lights.
		}

		//Send callback that player is spawned.
		OnPlayerSpawned(newPlayerVehicle.GetComponent<OBDAVIO_PlayerHandler>());
		playerHandler = newPlayerVehicle.GetComponent<OBDAVIO_PlayerHandler>();

		// Each branch hands the new vehicle to the systems that follow it and increments a
		// per-mode play counter in PlayerPrefs.
		switch(_gameType){
			case GameType.freeRoamMode: 
				vehicleCamera.SetPlayerCar(newPlayerVehicle.gameObject);

				int freeRoam = PlayerPrefs.GetInt("FreeRoamPlays");
				freeRoam++; 
				PlayerPrefs.SetInt("FreeRoamPlays", freeRoam);
				gameStarted = true;
			break;

			case GameType.highwayMode: 
				// Road, traffic and coin pools all track this transform; the coin pool has already
				// received it through OnPlayerSpawned.
				OBDAVIO_RoadPooling.Instance.reference = newPlayerVehicle.transform;  //assign infinitive road reference to player
				OBDAVIO_TrafficPooling.Instance.playerVehicle = newPlayerVehicle.transform;
				OBDAVIO_CoinsPooling.Instance.playerVehicle = newPlayerVehicle.transform;

				//If vehicle is spawned to straight way. Make vehicle launch to right direction.
				newPlayerVehicle.GetComponent<Rigidbody>().AddRelativeForce(newPlayerVehicle.transform.forward * 100, ForceMode.VelocityChange);
				newPlayerVehicle.GetComponent<RCC_CarControllerV3>().highspeedsteerAngle = 15;

				vehicleCamera.SetPlayerCar(newPlayerVehicle.gameObject);
				vehicleCamera.distance = 6.5f;
				vehicleCamera.height = 7.5f;
				vehicleCamera.reverseCam = false;

				int totalHighway = PlayerPrefs.GetInt("TotalHighwayPlays");
				totalHighway++;
				PlayerPrefs.SetInt("TotalHighwayPlays", totalHighway);
				gameStarted = true;
			break;

			case GameType.arenaMode: 
				OBDAVIO_ArenaHandler arena = FindObjectOfType<OBDAVIO_ArenaHandler>();
				// This is the vehicle that btnRevive later destroys and then reads back after
				// respawning.
				arena.playerVehicle = newPlayerVehicle.gameObject;

				int totalArena = PlayerPrefs.GetInt("TotalArenaPlays");
				totalArena++;
				PlayerPrefs.SetInt("TotalArenaPlays", totalArena);
			gameStarted = true;
			break;
		}

		// Incremented on every call, so a revive counts as another play.
		int TotalPlays = PlayerPrefs.GetInt("TotalPlays");
		TotalPlays++;
		PlayerPrefs.SetInt("TotalPlays", TotalPlays);
	}

	/// <summary>
	/// Static events outlive the scene, so subscribers must remove themselves in OnDisable, as
	/// OBDAVIO_CoinsPooling does.
	/// </summary>
	public delegate void onPlayerSpawned(OBDAVIO_PlayerHandler player);
	public static event onPlayerSpawned OnPlayerSpawned ;

	public delegate void onPlayerDied();
	public static event onPlayerDied OnPlayerDied ;


	/// <summary>
	/// Freezes scaled time so the panel waits for btnHidePanel, btnShowad or btnRevive.
	/// </summary>
	public void btnPreGameover(){
		Time.timeScale=0;
		PreGameOverPanel.SetActive (true);
	}
	public void btnHidePanel(){
		PreGameOverPanel.SetActive (false);
		// Like OnPlayerSpawned, this is raised without a null check.
		OnPlayerDied();
		OBDAVIO_GameOverPanel.Instance.Show("Game Over", playerHandler.totalCoins);
		Time.timeScale = 0;
		AudioListener.pause = true;
	}

	public void btnShowad(){
		AdvertismentManager.instance.ShowVideoRevive ();
	}
	public void btnRevive(){
		// SpawnPlayer assigns the new vehicle to the arena only in arena mode, and the lines after
		// it read that new value, so the destroy, spawn and retarget steps must stay in this
		// order.
		Destroy (OBDAVIO_ArenaHandler.Instance.playerVehicle);
		PreGameOverPanel.SetActive (false);
		// Resets to 1, not to the OBDAVIO_Properties timeScale applied in Awake.
		Time.timeScale = 1;
		SpawnPlayer (PlayerPrefs.GetInt ("SelectedVehicleIndex"));
		OBDAVIO_MenuHandlerGameplay.Instance.HealthSlider.value = 1.0f;
		OBDAVIO_VehicleCamera.instance.playerCar = OBDAVIO_ArenaHandler.Instance.playerVehicle.transform;
		OBDAVIO_ArenaHandler.Instance.wp1.target = OBDAVIO_ArenaHandler.Instance.playerVehicle.transform;
		OBDAVIO_ArenaHandler.Instance.wp2.target = OBDAVIO_ArenaHandler.Instance.playerVehicle.transform;
		OBDAVIO_ArenaHandler.Instance.wp3.target = OBDAVIO_ArenaHandler.Instance.playerVehicle.transform;
		OBDAVIO_ArenaHandler.Instance.wp4.target = OBDAVIO_ArenaHandler.Instance.playerVehicle.transform;


	}
	//Arena mode player died.
	public void GameOver (GameOverState state){
		gameStarted = false;
		// Started by name so that ContinueToGame can stop it with the same string before the 2
		// second wait ends.
		StartCoroutine("DelayedGameOver", state);
	}

	IEnumerator DelayedGameOver (GameOverState state){
		// WaitForSeconds runs on scaled time, so this wait does not finish while timeScale is 0.
		yield return new WaitForSeconds(2);
		
		//Send callback that player is dead on arena mode.
		OnPlayerDied();

		switch(state){
			case GameOverState.OutOfBattery: 
				OBDAVIO_GameOverPanel.Instance.Show("Out Of Battery", playerHandler.totalCoins);
				playerHandler.gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);
			break;
			case GameOverState.GameOver: 
				OBDAVIO_GameOverPanel.Instance.Show("Game Over", playerHandler.totalCoins);
			break;
			case GameOverState.Win: 
				OBDAVIO_GameOverPanel.Instance.Show("You Win", playerHandler.totalCoins);
			break;
		}
		// Pausing both time and audio freezes the scene behind the panel.
		Time.timeScale = 0;
		AudioListener.pause = true;
	}

	public void ContinueToGame (){
		StopCoroutine("DelayedGameOver");
		// Refills energy to 100 on whichever player handler FindObjectOfType returns, then reopens
		// the controls and engine sound that game over turned off.
		FindObjectOfType<OBDAVIO_PlayerHandler>().totalEnergy = 100;
		FindObjectOfType<OBDAVIO_PlayerHandler>().SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);
		
		//Enable engine sounds.
		playerHandler.gameObject.SendMessage("EnableEngine", SendMessageOptions.DontRequireReceiver);
		cooldownTimeForVideoAd = 0;
		gameStarted = true;
	}
	
	public void RateUS_Link() {
		// Stores a flag that rating was requested before opening the store page.
		PlayerPrefs.SetInt ("RateUs", 1);
	  Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racinggame");
	}
}
