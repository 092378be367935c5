/*
 * Scene singleton found lazily through Instance, holding the traffic car layer mask and the
 * near-miss audio clips.
 */
using UnityEngine;

public class OBDAVIO_HighwayHandler : MonoBehaviour {

	private static OBDAVIO_HighwayHandler _Instance;

	public static OBDAVIO_HighwayHandler Instance{
		get{ 
			if(_Instance == null){
				_Instance = FindObjectOfType<OBDAVIO_HighwayHandler>();
			}

			return _Instance;
		} 
	} 

	public LayerMask trafficCarsLayer;
	AudioSource nearMissAudio;
	public AudioClip[] nearMissClips;
}
