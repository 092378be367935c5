using UnityEngine;

public class OBDAVIO_LevelHandler : MonoBehaviour {

	public GameObject[] modes; //Mode parents
	public GameObject[] levels; //Level objects.

	/// <summary>
	/// Modes 0 and 1 are always owned, so their price labels are never shown.
	/// </summary>
	void Awake (){
		//If has not owned mode index on load. Assign it because it is free at once.
		if(!PlayerPrefs.HasKey("OwnedModeIndex0")){
			PlayerPrefs.SetInt("OwnedModeIndex0", 1);
		}

		if(!PlayerPrefs.HasKey("OwnedModeIndex1")){
			PlayerPrefs.SetInt("OwnedModeIndex1", 1);
		}
	}

	// Use this for initialization
	void Start () {
		Check ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any stored key counts as owned, whatever its value; each mode needs a BoxCollider and a
	/// child named "Price Label".
	/// </summary>
	void Check (){
		//Check all modes.
		for(int i=0; i<modes.Length; i++){
			//If user has mode.
			if(PlayerPrefs.HasKey("OwnedModeIndex" + i)){
				//Enable touch controller.
				modes[i].GetComponent<BoxCollider>().enabled = true;
				//Disable lock panel.
				modes[i].transform.Find("Price Label").gameObject.SetActive(false);
			} 
			//If user has not mode.
			else {
				//Disable touch controller.
				modes[i].GetComponent<BoxCollider>().enabled = false;
				//Enable lock panel.
				modes[i].transform.Find("Price Label").gameObject.SetActive(true);
			}
		}
	} 



	//Called when user bought the mode.
	public void Purchase (int index){
		PlayerPrefs.SetInt("OwnedModeIndex" + index, 1);

		// Toggling the object off and on restarts its components before the lock state is checked
		// again.
		modes[index].SetActive(false);
		modes[index].SetActive(true);
		Check ();
	} 

}
