using UnityEngine;

/// <summary>
/// Highway mode: road segments laid one after another along z; a segment the reference has left
/// behind moves to the front of the line.
/// </summary>
public class OBDAVIO_RoadPooling : MonoBehaviour {

	private static OBDAVIO_RoadPooling _Instance;

	public static OBDAVIO_RoadPooling Instance{
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_RoadPooling>();
			}
			return _Instance;
		}
	} 

	public Transform reference;
	public Transform[] roads;
	public float roadLength = 100f;

	void Update (){
		if(!reference)
			return;

		for(int i = 0; i < roads.Length; i++){
			if(reference.position.z - roads[i].position.z > roadLength){
				roads[i].position += new Vector3(0, 0, roadLength * roads.Length);
			}
		}
	}

}
