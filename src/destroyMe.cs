/*
 * Destroys its object about 14 seconds after Start, since the timer counts down from 15 and fires
 * at 1; objects tagged Missile also move forward 100 units per second meanwhile.
 */
using UnityEngine;

public class destroyMe : MonoBehaviour
{
    float destroyTimer;

    void Start()
    {
        destroyTimer = 15f;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.tag == "Missile")
        {
            transform.Translate(0, 0, 100 * Time.deltaTime);
        }
        if (destroyTimer > 0)
        {
            destroyTimer -= Time.deltaTime;

            if (destroyTimer <= 1)
            {
                Object.Destroy(this.gameObject);
            }
        }
    }
}
