/*
 * Spins this object every frame at SpeedX, SpeedY and SpeedZ degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{

    public float SpeedX;
    public float SpeedY;
    public float SpeedZ;

    void Update()
    {
        transform.Rotate(SpeedX * Time.deltaTime, SpeedY * Time.deltaTime, SpeedZ * Time.deltaTime);
    }
}
