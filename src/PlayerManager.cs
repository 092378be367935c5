/*
 * Drives the player's combat and stage state: pressing Z clones MissilePrefab at the player's
 * pose, and physics callbacks change shared game state held by the OBDAVIO_MenuHandlerGameplay,
 * OBDAVIO_ArenaHandler and OBDAVIO_GameplayHandler singletons. Health lives in the gameplay menu's
 * HealthSlider, which Enemy collisions and Fire triggers lower and PowerBoost pickups reset to 1.
 * Stage entrance triggers, matched by object name, switch on one waypoint and one car group and
 * set the respawn point, while ExitStage1 switches all of them off.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{

    /// <summary>
    /// Must be assigned in the Inspector, since Instantiate fails on a null original.
    /// </summary>
    public GameObject MissilePrefab;
    public float DamageValue;
    public float NOSCON;

    public void btnMissile()
    {
        // The clone is placed in world space at this object's position and rotation, so it starts
        // at the player facing the same way.
        GameObject tmpMissile = Instantiate(MissilePrefab);
        tmpMissile.transform.position = this.transform.position;
        tmpMissile.transform.rotation = this.transform.rotation;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding Z fires one missile
        // per press, not one per frame.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            btnMissile();
        }
    }

    /// <summary>
    /// Runs once when a contact begins, so damage is per hit, not per frame of contact; Unity only
    /// sends it if one side has a non-kinematic Rigidbody.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            // Each new Enemy contact takes 0.01 off the slider, e.g. 1 becomes 0.99, so 100 hits
            // empty a full bar.
            OBDAVIO_MenuHandlerGameplay.Instance.HealthSlider.value -= 0.01f;
        }
    }

    //Collision to Reset Cars
    private void OnTriggerEnter(Collider other)
    {
        
        // Entrances are matched by exact GameObject name, not tag; the four branches are
        // exclusive, and each activates only its own waypoint and car group, then points respawn
        // at that stage's spawn point.
        if (other.gameObject.name == "EnterenceStage1")
        {
            OBDAVIO_ArenaHandler.Instance.wp1.gameObject.SetActive(true);
            OBDAVIO_ArenaHandler.Instance.wp2.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp3.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp4.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage1.SetActive(true);
            OBDAVIO_ArenaHandler.Instance.CarsStage2.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage3.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage4.SetActive(false);
            OBDAVIO_GameplayHandler.Instance.spawnPoint = OBDAVIO_GameplayHandler.Instance.SpawnPointStage1;
        }
        else if (other.gameObject.name == "EnterenceStage2")
        {
            OBDAVIO_ArenaHandler.Instance.wp1.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp2.gameObject.SetActive(true);
            OBDAVIO_ArenaHandler.Instance.wp3.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp4.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage1.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage2.SetActive(true);
            OBDAVIO_ArenaHandler.Instance.CarsStage3.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage4.SetActive(false);
            OBDAVIO_GameplayHandler.Instance.spawnPoint = OBDAVIO_GameplayHandler.Instance.SpawnPointStage2;
        }
        else if (other.gameObject.name == "EnterenceStage3")
        {
            OBDAVIO_ArenaHandler.Instance.wp1.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp2.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp3.gameObject.SetActive(true);
            OBDAVIO_ArenaHandler.Instance.wp4.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage1.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage2.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage3.SetActive(true);
            OBDAVIO_ArenaHandler.Instance.CarsStage4.SetActive(false);
            OBDAVIO_GameplayHandler.Instance.spawnPoint = OBDAVIO_GameplayHandler.Instance.SpawnPointStage3;
        }
        else if (other.gameObject.name == "EnterenceStage4")
        {
            OBDAVIO_ArenaHandler.Instance.wp1.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp2.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp3.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp4.gameObject.SetActive(true);
            OBDAVIO_ArenaHandler.Instance.CarsStage1.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage2.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage3.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage4.SetActive(true);
            OBDAVIO_GameplayHandler.Instance.spawnPoint = OBDAVIO_GameplayHandler.Instance.SpawnPointStage4;
        }

        //Collision to Exit Cars
        if (other.gameObject.name == "ExitStage1")
        {
            // Deactivates every waypoint and car group whatever stage was active, and leaves
            // spawnPoint as it was.
            OBDAVIO_ArenaHandler.Instance.wp1.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp2.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp3.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.wp4.gameObject.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage1.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage2.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage3.SetActive(false);
            OBDAVIO_ArenaHandler.Instance.CarsStage4.SetActive(false);
        }
        //Collision with Power Boost
        if (other.gameObject.tag == "PowerBoost")
        {
            // Sets health to full rather than adding to it, then destroys the pickup so it cannot
            // trigger again.
            OBDAVIO_MenuHandlerGameplay.Instance.HealthSlider.value = 1;
            Destroy(other.gameObject);
        }

        //Collision with Power Missile
        if (other.gameObject.tag == "PowerMissile")
        {
            // Only sets the shared flag; this class does not read it.
            OBDAVIO_ArenaHandler.Instance._canShoot = true;
            Destroy(other.gameObject);
        }
        //Collision with Fire
        if (other.gameObject.tag == "Fire")
        {
            // OnTriggerEnter runs once per entry, so fire costs 0.05 each time the player enters
            // it, not continuously while inside.
            OBDAVIO_MenuHandlerGameplay.Instance.HealthSlider.value -= 0.05f;
        }

    }
}
