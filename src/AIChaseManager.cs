/*
 * Enemy car behaviour: each frame it switches the car's AI between chasing the player and
 * following waypoints based on distance. Player collisions wear down a health value that starts at
 * 1 and is mirrored in the health bar's x scale. A missile collision destroys the car at once.
 * Either kind of death spawns a blast and increments the arena's destroyed-car counter when an
 * arena handler exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class AIChaseManager : MonoBehaviour
{
    public GameObject HealthBar;
    float health;

    // Use this for initialization
    void Start()
    {
        health = 1;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Example: with a decrease of 0.25, health goes 0.75, 0.5, 0.25, then 0, so the car
            // explodes on the fourth player hit.
            health -= OBDAVIO_GameplayHandler.Instance.EnemyHealthDecreaseAmount;
            HealthBar.transform.localScale = new Vector3(health, 1, 1);
            if (health < 0.1f)
            {
                GameObject Explosion = Instantiate(OBDAVIO_GameplayHandler.Instance.BlastPrefab);
                Explosion.transform.position = transform.position;
                if (OBDAVIO_ArenaHandler.Instance)
                {
                    OBDAVIO_ArenaHandler.Instance.diedAICars++;
                }
                Destroy(gameObject);
            }
        }
        // A missile kills regardless of remaining health and consumes the missile too.
        if (other.gameObject.tag == "Missile")
        {
            GameObject Explosion = Instantiate(OBDAVIO_GameplayHandler.Instance.BlastPrefab);
            Explosion.transform.position = transform.position;
            if (OBDAVIO_ArenaHandler.Instance)
            {
                OBDAVIO_ArenaHandler.Instance.diedAICars++;
            }
            gameObject.SetActive(false);
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // The mode is only updated while the camera has a player car; otherwise the last chosen
        // mode is kept.
        if (OBDAVIO_VehicleCamera.instance.playerCar != null)
        {
            float distance = Vector3.Distance(transform.position, OBDAVIO_VehicleCamera.instance.playerCar.position);

            if (distance < OBDAVIO_GameplayHandler.Instance.ChaseDistance)
            {
                GetComponent<RCC_AICarController>()._AIType = RCC_AICarController.AIType.ChasePlayer;
            }
            else
            {
                GetComponent<RCC_AICarController>()._AIType = RCC_AICarController.AIType.FollowWaypoints;
            }
        }
    }
}
