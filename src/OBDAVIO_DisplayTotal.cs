/*
 * Writes a coin total into this object's Text, fetching it lazily and writing only when the value
 * changes.
 */
using UnityEngine;

public class OBDAVIO_DisplayTotal : MonoBehaviour {

	UnityEngine.UI.Text label;

	public void Display (int totalCoins){
		if(!label){
			label = GetComponent<UnityEngine.UI.Text>();
		}

		if(label.text != totalCoins.ToString()){
			label.text = totalCoins.ToString();
		}
	}

}
