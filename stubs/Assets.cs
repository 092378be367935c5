// Stand-ins for a car-physics asset (RCC_*), a HUD asset (bl_HudManager) and a helicopter
// controller: plain components holding only the fields the scripts set and read. No vehicle physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public float NoS = 100;    // A full tank, 0..100.
    public float highspeedsteerAngle;
}

public class RCC_AICarController : MonoBehaviour
{
    public enum AIType { FollowWaypoints, ChasePlayer }
    public AIType _AIType;
}

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    public Transform target;
}

public class bl_HudManager : MonoBehaviour
{
    public Transform LocalPlayer;
}

public class ChopperController : MonoBehaviour
{
}
