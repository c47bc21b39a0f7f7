using UnityEngine;

public class ZombieMovement : MonoBehaviour
{
    public float speed = 3;
    // How near a free slot of the car must be for the zombie to cling to it.
    public float reach = 2;

    // Set on each hit; the zombie stands still until it has run out.
    [HideInInspector]
    public float HitingTimer;

    private VehicleControl car;

    void Start()
    {
        car = FindObjectOfType<VehicleControl>();
    }

    void Update()
    {
        if (HitingTimer > 0)
        {
            HitingTimer = Mathf.MoveTowards(HitingTimer, 0, Time.deltaTime);
            return;
        }
        // Clinging: it rides in its slot.
        if (transform.parent != null)
        {
            return;
        }

        foreach (Transform slot in car.enemyPos)
        {
            if (slot.childCount == 0 && Vector3.Distance(transform.position, slot.position) < reach)
            {
                transform.parent = slot;
                transform.localPosition = Vector3.zero;
                return;
            }
        }
        transform.position = Vector3.MoveTowards(transform.position, car.transform.position, speed * Time.deltaTime);
    }
}
