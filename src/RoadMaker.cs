using UnityEngine;

// The road of the game scene; VehicleCamera holds it but calls nothing on it.
public class RoadMaker : MonoBehaviour
{
}
