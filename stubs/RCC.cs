// Stand-ins for the vehicle physics asset's components (RCC): plain components holding the fields
// that the game's scripts set; no physics, no driving.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_AICarController : MonoBehaviour
{
    public RCC_AIWaypointsContainer waypointsContainer;
}

public class RCC_AIWaypointsContainer : MonoBehaviour
{
}
