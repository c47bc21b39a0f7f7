using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    // Driver's inputs, set by the buttons through VehicleCamera: 0 to 1, steer -1 (left) to 1 (right).
    public float accelFwd;
    public float accelBack;
    public float steerAmount;

    // Speed in km/h.
    [HideInInspector]
    public float speed;
    public float maxSpeed = 120;
    public float acceleration = 30;
    public float brake = 60;
    public float drag = 5;
    public float turnSpeed = 60;

    // Nitro: shift asks for it, shifting is on while shift is on and powerShift (0 to 100) lasts.
    public bool shift;
    [HideInInspector]
    public bool shifting;
    public float powerShift = 100;
    public float shiftDrain = 20;
    public float shiftSpeed = 60;

    public float health = 100;
    public float shield = 100;
    public int BulletsAmount = 120;

    // The four slots zombies cling to, children of the car.
    public Transform[] enemyPos;

    public void TurnLeft(bool pressed)
    {
        steerAmount = pressed ? -1 : 0;
    }

    public void TurnRight(bool pressed)
    {
        steerAmount = pressed ? 1 : 0;
    }

    void Update()
    {
        shifting = shift && powerShift > 0;
        if (shifting)
        {
            powerShift = Mathf.MoveTowards(powerShift, 0, shiftDrain * Time.deltaTime);
        }

        float topSpeed = shifting ? maxSpeed + shiftSpeed : maxSpeed;
        speed += (accelFwd * acceleration - accelBack * brake - drag) * Time.deltaTime;
        speed = Mathf.Clamp(speed, 0, topSpeed);

        if (speed > 0)
        {
            transform.rotation = transform.rotation * Quaternion.Euler(0, steerAmount * turnSpeed * Time.deltaTime, 0);
        }

        float meters = speed / 3.6f * Time.deltaTime;
        transform.position = transform.position + transform.rotation * Vector3.forward * meters;

        // The distance driven adds, in km, to the total the menu shows.
        if (meters > 0)
        {
            PlayerPrefs.SetFloat("AllDistance", PlayerPrefs.GetFloat("AllDistance", 0) + meters / 1000);
        }
    }
}
