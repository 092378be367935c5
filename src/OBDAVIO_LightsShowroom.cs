/*
 * Slowly drifts the showroom light colours. ChangeColors picks a random RGB target every 3
 * seconds, starting at 3 seconds, and Update eases the material colour, its emissive GI value and
 * every child light toward it.
 */
using UnityEngine;

public class OBDAVIO_LightsShowroom : MonoBehaviour {

	public Material illuminMaterial;
	public GameObject lightsMain;

	Light[] parentLights;
	float red, green, blue;

	// Use this for initialization
	void Start () {
		parentLights = lightsMain.GetComponentsInChildren<Light>();
		InvokeRepeating("ChangeColors", 3, 3);
	}
	
	void ChangeColors (){
		red = Random.Range(0f, 1f);
		green = Random.Range(0f, 1f);
		blue = Random.Range(0f, 1f);
	}

	// Update is called once per frame
	void Update () {
		// A lerp factor of deltaTime/3 covers about 0.56% of the remaining gap per frame at 60
		// fps, so colours approach each target without snapping.
		Color color = new Color (Mathf.Lerp (illuminMaterial.color.r, red, Time.deltaTime / 3), Mathf.Lerp (illuminMaterial.color.g, green, Time.deltaTime / 3), Mathf.Lerp (illuminMaterial.color.b, blue, Time.deltaTime / 3), 1);

		illuminMaterial.color = color;
		DynamicGI.SetEmissive (lightsMain.GetComponent<MeshRenderer> (), color);
		if(parentLights.Length > 0){
			foreach(Light child in parentLights){
				// The lights lerp again from the material colour just updated, so they sit one
				// easing step ahead of it.
				child.color = new Color (Mathf.Lerp (illuminMaterial.color.r, red, Time.deltaTime / 3), Mathf.Lerp (illuminMaterial.color.g, green, Time.deltaTime / 3), Mathf.Lerp (illuminMaterial.color.b, blue, Time.deltaTime / 3), 1);
			}
		}
	}
	
}
