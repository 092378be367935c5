/*
 * Orbits the camera around target at a fixed distance, advancing yaw every frame and easing toward
 * it.
 */
using UnityEngine;

public class OBDAVIO_OrbitCamera : MonoBehaviour {
    public Transform target;
    public float x = 0.0f;
    public float y = 0.0f;
    public float smoothX = 0.0f;
    public float smoothY = 0.0f;
    public float distance = 10.0f;
    public float xSpeed = 5f;
    public float ySpeed = 120f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    void Start() {

        var rot = transform.eulerAngles;
        x = rot.y;
        // Euler x reads 0..360, so an upward pitch (e.g. 355) is folded to its negative angle.
        y = rot.x > 180 ? rot.x - 360 : rot.x;

        if (GetComponent<Rigidbody>()) {
            // Stops physics from rotating a camera that has a Rigidbody.
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    void LateUpdate() {
        if (target) {
            // Yaw grows by a fixed step per frame plus 20 degrees per second: at xSpeed 5 and 60
            // fps that is 0.1 × 60 + 20 = 26 degrees per second.
            x += xSpeed * 0.02f + 20 * Time.deltaTime;
            smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5f);
            smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5f);
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);
            // Puts the camera distance units behind target along the smoothed rotation.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    private static float ClampAngle(float angle, float min, float max) {
        // Wraps the angle once by 360, then clamps it to the pitch limits.
        if (angle < -360)
            angle += 360;

        if (angle > 360)
            angle -= 360;

        return Mathf.Clamp(angle, min, max);
    }
}
