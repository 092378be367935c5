/*
 * Creates the ad manager prefab only if no object tagged AdsManager exists, and assigns the game
 * ID before the new manager's Start uses it.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{

       public GameObject AdvertismentManagerPrefab;
       public string Unity_GameID;
    // Use this for initialization
      void Awake()
      {

           if (!GameObject.FindGameObjectWithTag("AdsManager"))
           {
               GameObject AdvertismentManagerGameObject=    Instantiate(AdvertismentManagerPrefab);
               AdvertismentManagerGameObject.GetComponent<AdvertismentManager>().GameID = Unity_GameID;
             }


      }

   
}
