/*
 * Drives a chase camera and combat HUD for the vehicle in target. Each frame Update refreshes bars
 * and texts, moves rounds one at a time from the car's reserve into the magazine while Reloading
 * is set, drains shield or health for each occupied enemy slot, and eases motion blur. It then
 * smooth-damps the camera angles and places the camera behind the target, pulled closer by a
 * raycast. Fire buttons start and stop InvokeRepeating on four slot methods, each spending a round
 * to spawn a shot and damage the enemy in its slot. The PlayerPrefs key CurrentGun indexes guns
 * throughout, and Start must cache carScript before the other methods run.
 */
using Thinksquirrel.CShake;
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.UI;

public class VehicleCamera : MonoBehaviour
{
  int Mode;

  public Transform target ;
    public RoadMaker RoadMakerScript;

    [HideInInspector]
    public VehicleControl carScript;

	/// <summary>
	/// Smoothing time passed to SmoothDampAngle for both camera angles; larger values make the
	/// camera lag further behind the car's turns.
	/// </summary>
	public float smooth = 0.3f;
	/// <summary>
	/// Furthest the camera sits behind the pivot, and also the length of the line-of-sight raycast.
	/// </summary>
	public float distance = 5.0f;
	public float height = 1.0f;
	/// <summary>
	/// Degrees added to the target's pitch, so the camera looks down on the car.
	/// </summary>
	public float Angle = 20.0f;

	public GameObject ShootingPrefab;
    public GameObject ShootingBloodPrefab;
    public UnityEngine.UI.Image GunReloadUI;
    public UnityEngine.UI.Image GunReloadUI2;
    public UnityEngine.UI.Image healhEffect;
    public UnityEngine.UI.Image[] ShotButtons;

    [System.Serializable]
    public class CarUIClass
    {
        public UnityEngine.UI.Image barShiftGUI;
        public UnityEngine.UI.Image barBulletsGUI;
        public UnityEngine.UI.Image barShiftGUI2;
        public UnityEngine.UI.Image barBulletsGUI2;
        public UnityEngine.UI.Image barHealthGUI;
    }

    public CarUIClass CarUI;

    [System.Serializable]
    public class Guns
    {
        public Sprite GunUI;
        public int maxBullets;
        public float reloadTime = 1;
        public AudioSource reloadingSound;
    }
    /// <summary>
    /// Rounds in the magazine; carScript.BulletsAmount is the reserve that reloading draws from.
    /// </summary>
    int currentBullets;
    public Guns[] guns;

    public UnityEngine.UI.Image nitro, nitro2;

    /// <summary>
    /// Toggle state for CarShift: true means the next call switches nitro on.
    /// </summary>
    private bool once = true;

    public LayerMask lineOfSightMask = 0;

    /// <summary>
    /// Velocity state that SmoothDampAngle reads and writes between frames; it must persist across
    /// frames.
    /// </summary>
    private float yVelocity = 0.0F;
    private float xVelocity = 0.0F;
    private float thisAngle = -150;
    private int gearst;

    private float restTime;

    private Rigidbody myRigidbody;

	void Start ()
	{
        // target must carry VehicleControl and be assigned before Start, since nearly every other
        // method reads carScript.
        carScript = target.GetComponent<VehicleControl>(); 
        myRigidbody = target.GetComponent<Rigidbody>();
	    // The magazine starts full for the stored gun; an unset CurrentGun key reads as 0, the
	    // first entry of guns.
	    currentBullets = guns[PlayerPrefs.GetInt("CurrentGun")].maxBullets;
        GunReloadUI.sprite = guns[PlayerPrefs.GetInt("CurrentGun")].GunUI;

	    GunReloadUI2.sprite = guns[PlayerPrefs.GetInt("CurrentGun")].GunUI;

        transform.GetComponent<GameMenu>().bulletsText.text = carScript.BulletsAmount.ToString();

    }
    public void CarAccelForward(float amount)
    {
        carScript.accelFwd = amount;
    }
    public void CarAccelBack(float amount)
    {
        carScript.accelBack = amount;
    }
    public void CarSteer(float amount)
    {
        carScript.steerAmount = amount;
    }
    public void ReloadGun()
    {
        // Does nothing when the magazine is already full. Gun 1 gets no sound here because Update
        // plays its sound once per loaded round.
        if (currentBullets != guns[PlayerPrefs.GetInt("CurrentGun")].maxBullets)
        {
            if (PlayerPrefs.GetInt("CurrentGun") != 1)
            {
                guns[PlayerPrefs.GetInt("CurrentGun")].reloadingSound.Play();
            }
            Reloading = true;
        }
    }
    /// <summary>
    /// Modes 1 to 4 map to slots 0 to 3. The chosen method fires at once and then every 0.2 seconds
    /// until ShootEndInvoke is called with the same mode.
    /// </summary>
    public void ShootStartInvoke(int mode)
	{
	    switch (mode)
	    {

            case 1:
	            InvokeRepeating("ShootingModeBL", 0, 0.2f);
	            break;
            case 2:
	            InvokeRepeating("ShootingModeTL", 0, 0.2f);
	            break;
            case 3:
	            InvokeRepeating("ShootingModeBR", 0, 0.2f);
	            break;
            case 4:
	            InvokeRepeating("ShootingModeTR", 0, 0.2f);
	            break;
	    }
	}
    public void ShootEndInvoke(int mode)
    {
        switch (mode)
        {
            case 1:
                CancelInvoke("ShootingModeBL");
                break;
            case 2:
                CancelInvoke("ShootingModeTL");
                break;
            case 3:
                CancelInvoke("ShootingModeBR");
                break;
            case 4:
                CancelInvoke("ShootingModeTR");
                break;
        }
    }
    /// <summary>
    /// Single-shot version of the slot methods. Firing is refused while reloading; an empty
    /// magazine instead starts an automatic reload.
    /// </summary>
    public void ShootingMode( int Mode)
    {

        if (currentBullets > 0 && !Reloading)
        {
            currentBullets--;
            switch (Mode)
            {
                case 1:
                    // Slots 0 and 1 fire at 90 degrees about the car's up axis, slots 2 and 3 at
                    // 270.
                    Shooting(carScript.enemyPos[0], 90);
                    break;
                case 2:
                    Shooting(carScript.enemyPos[1], 90);
                    break;
                case 3:
                    Shooting(carScript.enemyPos[2], 270);
                    break;
                case 4:
                    Shooting(carScript.enemyPos[3], 270);
                    break;
            }
        }
        else if (currentBullets == 0)
        {
            Reloading = true;
        }
    }
    public void ShootingModeBL()
    {

        if (currentBullets > 0 && !Reloading)
        {
            currentBullets--;
            Shooting(carScript.enemyPos[0], 90);
        }
        else if (currentBullets == 0)
        {
            Reloading = true;
        }
    }
    public void ShootingModeTL()
    {

        if (currentBullets > 0 && !Reloading)
        {
            currentBullets--;
            Shooting(carScript.enemyPos[1], 90);
        }
        else if (currentBullets == 0)
        {
            Reloading = true;
        }
    }
    public void ShootingModeBR()
    {

        if (currentBullets > 0 && !Reloading)
        {
            currentBullets--;
            Shooting(carScript.enemyPos[2], 270);
        }
        else if (currentBullets == 0)
        {
            Reloading = true;
        }
    }
    public void ShootingModeTR()
    {

        if (currentBullets > 0 && !Reloading)
        {
            currentBullets--;
            Shooting(carScript.enemyPos[3], 270);
        }
        else if (currentBullets == 0)
        {
            Reloading = true;
        }
    }
    void Shooting(Transform ShootPos, float YRotation)
    {
        // The shot is raised one unit above the slot and parented to the car, so the rotation set
        // next is relative to the car.
        GameObject shot = Instantiate(ShootingPrefab, ShootPos.position + Vector3.up, Quaternion.identity);
        shot.transform.parent = target;
        shot.transform.localRotation = Quaternion.Euler(0, YRotation, 0);
        transform.GetComponent<CameraShake>().Shake();

        // Damage only lands when the slot holds exactly one child, the attached enemy.
        if (ShootPos.childCount == 1)
        {
            Instantiate(ShootingBloodPrefab, ShootPos.position + Vector3.up, ShootPos.rotation);
            ShootPos.GetChild(0).GetComponent<ZombieMovement>().HitingTimer = 0.2f;
            // Each gun does fixed damage. An enemy with 100 health takes 4 hits from gun 0, 3 from
            // gun 1 (105) and 5 from gun 2. Any other gun index does no damage.
            switch (PlayerPrefs.GetInt("CurrentGun"))
            {
                case 0:
                    ShootPos.GetChild(0).GetComponent<HealthBar>().health -= 25;
                    break;
                case 1:
                    ShootPos.GetChild(0).GetComponent<HealthBar>().health -= 35;
                    break;
                case 2:
                    ShootPos.GetChild(0).GetComponent<HealthBar>().health -= 20;
                    break;
            }
        }
    }

    public void ShowCarUI()
    {
        CarUI.barShiftGUI.fillAmount = carScript.powerShift / 100;
        // The bar shows the magazine's fill ratio: 12 of 30 rounds gives 0.4.
        CarUI.barBulletsGUI.fillAmount = (float)currentBullets / guns[PlayerPrefs.GetInt("CurrentGun")].maxBullets;

        CarUI.barShiftGUI2.fillAmount = carScript.powerShift / 100;
        CarUI.barBulletsGUI2.fillAmount = (float)currentBullets / guns[PlayerPrefs.GetInt("CurrentGun")].maxBullets;

        CarUI.barHealthGUI.fillAmount = carScript.health / 100;
    }
    public void CarShift()
    {
        // Each call flips nitro between on (green, shift true) and off (grey, shift false).
        if (once)
        {
            nitro.color = Color.green;
            nitro2.color = Color.green;

            carScript.shift = true;
            once = false;
        }
        else
        {
            nitro.color = Color.grey;
            nitro2.color = Color.grey;
            carScript.shift = false;
            once = true;
        }
    }

	void Update ()
	{
        if (!target)
            return;

        ShowCarUI();

	    // Field of view widens with speed: speed 150 gives 75 degrees, and any speed of 300 or
	    // more stays at 90.
	    GetComponent<Camera>().fieldOfView = Mathf.Clamp((carScript.speed/10) + 60, 60, 90);

        transform.GetComponent<GameMenu>().bulletsText.text = carScript.BulletsAmount.ToString();
	    // The red overlay grows as health falls: health 100 is transparent, health 40 gives alpha
	    // 0.6.
	    healhEffect.color = new Color(1, 0, 0, 1 - (carScript.health / 100));

	    transform.GetComponent<GameMenu>().healthText.text = carScript.health.ToString("F1");

	    if (PlayerPrefs.GetInt("CurrentShield") == 1)
	    {
	        transform.GetComponent<GameMenu>().shieldText.text = carScript.shield.ToString("F1");
	    }
	    else
	    {
	        transform.GetComponent<GameMenu>().shieldText.text = 0.ToString();
	    }

	    //Reloading
        if (Reloading && currentBullets != guns[PlayerPrefs.GetInt("CurrentGun")].maxBullets)
        {
            ReloadingTime = Mathf.MoveTowards( ReloadingTime, 0, Time.deltaTime);
            if (ReloadingTime == 0 && carScript.BulletsAmount > 0)
            {
                currentBullets++;
                carScript.BulletsAmount--;

                if (PlayerPrefs.GetInt("CurrentGun") == 1)
                {
                    guns[PlayerPrefs.GetInt("CurrentGun")].reloadingSound.Play();
                }
                ReloadingTime = guns[PlayerPrefs.GetInt("CurrentGun")].reloadTime;
            }

             // Reloading ends when the magazine is full or the reserve is empty, and the looping
             // reload sound is stopped.
             if (currentBullets == guns[PlayerPrefs.GetInt("CurrentGun")].maxBullets || carScript.BulletsAmount == 0)
            {
                Reloading = false;
                guns[PlayerPrefs.GetInt("CurrentGun")].reloadingSound.Stop();
            }
        }

        // An exact comparison works because MoveTowards lands on 0 exactly.
        if (carScript.health == 0)
        {
            transform.GetComponent<GameMenu>().GameFinish = true;
        }

	   int SlotIndex = 0;
        int EnemiesAttached = 0;
        // Slot order matches ShotButtons, which needs at least as many entries as enemyPos.
        foreach (Transform E in carScript.enemyPos)
        {

            if (E.childCount > 0)
            {
                EnemiesAttached++;
                if (carScript.shifting)
                {
                    // While shifting, each clinging enemy loses 0.2 health per frame, not scaled
                    // by frame time.
                    E.GetChild(0).GetComponent<HealthBar>().health -= 0.2f;
                }

                // The shield absorbs drain first when owned. Each attached enemy removes
                // gameTimer/5 per second: with gameTimer 50, two enemies take 20 per second.
                if (PlayerPrefs.GetInt("CurrentShield") == 1 && carScript.shield != 0)
                {
                    carScript.shield = Mathf.MoveTowards(carScript.shield, 0,
                        Time.deltaTime*transform.GetComponent<GameMenu>().gameTimer/5);
                }
                else
                {
                    carScript.health = Mathf.MoveTowards(carScript.health, 0,
                        Time.deltaTime * transform.GetComponent<GameMenu>().gameTimer / 5);
                }

                // PingPong yields 0 to 0.3, so the alpha cycles between -0.1 and 0.2 to make an
                // occupied slot's button pulse.
                ShotButtons[SlotIndex].color = new Color(1, 0, 0, Mathf.PingPong(Time.time * 0.8f, 0.3f) - 0.1f);
            }
            else
            {
                ShotButtons[SlotIndex].color = new Color(1, 0, 0, 0);
            }
            SlotIndex++;
        }

        // Health regenerates at 0.5 per second toward 100 while no enemy clings to the car.
        if (EnemiesAttached == 0)
        {
            carScript.health = Mathf.MoveTowards(carScript.health, 100,Time.deltaTime*0.5f);
        }

	    // R reloads the current scene, restarting the level.
	    if (Input.GetKeyDown(KeyCode.R))
	    {
            Application.LoadLevel(Application.loadedLevel);
        }
	    // Blur eases toward 0.5 while shifting. Afterwards it fades by 1 per second, and the
	    // effect is disabled only once the amount reaches 0.
	    if (carScript.shifting )
	    {
	        transform.GetComponent<MotionBlur>().blurAmount = Mathf.Lerp(transform.GetComponent<MotionBlur>().blurAmount, 0.5f , Time.deltaTime*5);
            transform.GetComponent<MotionBlur>().enabled = true;

        }
	    else  if (transform.GetComponent<MotionBlur>().blurAmount != 0)
        {
            transform.GetComponent<MotionBlur>().blurAmount = Mathf.MoveTowards(transform.GetComponent<MotionBlur>().blurAmount, 0, Time.deltaTime);
        }
        else
	    {
            transform.GetComponent<MotionBlur>().enabled = false;
        }

        // Running out of nitro power forces nitro off: setting once to false makes CarShift take
        // its off branch. This repeats every frame while powerShift stays below 1.
        if (carScript.powerShift < 1)
        {
            once = false;
            CarShift();
        }

	    float NewAngleX = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);
	    float NewAngleY = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);

	    // A NaN angle skips the rest of the frame, leaving the camera's rotation and position
	    // unchanged.
	    if (float.IsNaN(NewAngleX) || float.IsNaN(NewAngleY))
	    {
	        return;
	    }
        transform.eulerAngles = new Vector3(NewAngleX, NewAngleY, 0.0f);

   
	    // A unit vector pointing backward along the camera's view. The camera sits that far from a
	    // pivot raised height above the target: with distance 5 and a wall 3 units behind the
	    // pivot, it is placed 3 units back.
	    Vector3 position = transform.rotation * (-Vector3.forward);//position
        transform.position = target.position + new Vector3(0,height,0) + position * AdjustLineOfSight(target.position + new Vector3(0, height, 0), position);

    }
  

    /// <summary>
    /// Returns the distance to the first hit on lineOfSightMask within distance, or distance itself
    /// when nothing is hit, so the camera stops in front of obstacles.
    /// </summary>
    float AdjustLineOfSight(Vector3 target, Vector3 direction)
    {

        RaycastHit hit;
        if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
            return hit.distance;
        else
            return distance;
    }
    public void TurnLeft(bool pressed)
    {
        target.gameObject.GetComponent<VehicleControl>().TurnLeft(pressed);
   
    }
    public void TurnRight(bool pressed)
    {
        target.gameObject.GetComponent<VehicleControl>().TurnRight(pressed);
    }
    /// <summary>
    /// Set by ReloadGun and by empty-magazine shots, cleared in Update. It blocks firing while set.
    /// </summary>
    private bool Reloading;
    /// <summary>
    /// Seconds left before the next round is loaded.
    /// </summary>
    private float ReloadingTime;
}
