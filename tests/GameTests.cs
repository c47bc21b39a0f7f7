/*
 * Drives the game scene and checks a run as the player meets it: the chosen gun and ammunition,
 * driving and the following camera, shooting zombies that cling to the car, reloading, nitro,
 * damage and restarting. Each test empties PlayerPrefs with Play.Fresh, may save a setting, then
 * loads scene 1 with Start. Time moves only through Play.Frames or Play.Cling, so every assertion
 * rests on a fixed count of frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Scene 1, the game: a test for each job, then the rules they rest on.
public class GameTests
{
    static VehicleCamera Start()
    {
        return Play.Load<VehicleCamera>(1);
    }

    /// <summary>
    /// Reads the magazine as the fill fraction of the bullet bar, 1 when full. The 2/12f and 1/12f
    /// checks show a 12-round magazine, so each shot lowers it by 1/12.
    /// </summary>
    static float Magazine(VehicleCamera view)
    {
        return view.CarUI.barBulletsGUI.fillAmount;
    }

    [Fact]
    public void RunStartsWithTheChosenGunFullAndTheReserveShown()
    {
        Play.Fresh();
        // Gun index 2 is expected to give the M4 icon, a full magazine and a reserve of 120.
        PlayerPrefs.SetInt("CurrentGun", 2);
        VehicleCamera view = Start();
        Assert.Equal("M4", view.GunReloadUI.sprite.name);
        Assert.Equal(1, Magazine(view));
        Assert.Equal("120", view.GetComponent<GameMenu>().bulletsText.text);
    }

    [Fact]
    public void CarSpeedsUpTurnsBrakesAndTheCameraFollows()
    {
        Play.Fresh();
        VehicleCamera view = Start();
        view.CarAccelForward(1);
        view.TurnRight(true);
        Play.Frames(60);
        VehicleControl car = view.carScript;
        Assert.True(car.speed > 40);
        Assert.True(car.transform.position.magnitude > 10);
        Assert.InRange(car.transform.eulerAngles.y, 10, 180);
        Assert.True(view.GetComponent<Camera>().fieldOfView > 60);
        Assert.True(Vector3.Distance(view.transform.position, car.transform.position) > 3);
        Assert.True(PlayerPrefs.GetFloat("AllDistance") > 0.01f);

        view.TurnRight(false);
        view.CarAccelForward(0);
        // Reverse input on a moving car is expected to bring its speed to exactly 0 within 60
        // frames.
        view.CarAccelBack(1);
        Play.Frames(60);
        Assert.Equal(0, car.speed);
    }

    [Fact]
    public void HeldShotHitsTheClingingZombieUntilItDies()
    {
        Play.Fresh();
        VehicleCamera view = Start();
        // Cling runs up to 300 frames until a zombie takes a slot. Here that is the slot at index
        // 1, which shooting mode 2 aims at.
        Transform slot = Play.Cling(view.carScript);
        Assert.Same(view.carScript.enemyPos[1], slot);
        GameObject zombie = slot.GetChild(0).gameObject;

        view.ShootingMode(2);
        Assert.Equal(75, zombie.GetComponent<HealthBar>().health);
        Assert.True(zombie.GetComponent<ZombieMovement>().HitingTimer > 0);
        Play.Frames(1);
        // This is the spot at the set height and distance behind the target. The camera is
        // expected to still be off it after one frame, so it does not jump there at once.
        Vector3 placed = view.target.position + new Vector3(0, view.height, 0) + view.transform.rotation * (-Vector3.forward) * view.distance;
        Assert.True(Vector3.Distance(placed, view.transform.position) > 0.001f);
        view.ShootStartInvoke(2);
        Play.Frames(20);
        view.ShootEndInvoke(2);
        // Shot effects are counted on release and again 20 frames later. An equal count shows that
        // firing stopped with the button.
        int shots = Engine.Objects.Count(o => o.name == "ShotEffect(Clone)");
        Play.Frames(20);

        Assert.Equal(shots, Engine.Objects.Count(o => o.name == "ShotEffect(Clone)"));
        Assert.InRange(shots, 4, 5);
        Assert.Equal(0, slot.childCount);
        Assert.Equal(1, PlayerPrefs.GetInt("EnemyKill"));
    }

    [Fact]
    public void ReloadRefillsFromTheReserveAndAnEmptyMagazineStartsIt()
    {
        Play.Fresh();
        VehicleCamera view = Start();
        for (int i = 0; i < 3; i++)
        {
            view.ShootingMode(1);
        }
        // The three spent rounds come from the reserve, so 120 - 3 = 117 remain, and the reload
        // sound plays while it runs.
        view.ReloadGun();
        Assert.True(view.guns[0].reloadingSound.isPlaying);
        Play.Frames(60);
        Assert.Equal(1, Magazine(view));
        Assert.Equal(117, view.carScript.BulletsAmount);

        // Thirteen shots run the 12-round magazine dry. The reserve then drops to 116 with no call
        // to ReloadGun, because an empty magazine starts a reload itself.
        for (int i = 0; i < 13; i++)
        {
            view.ShootingMode(1);
        }
        Play.Frames(20);
        Assert.Equal(116, view.carScript.BulletsAmount);
    }

    [Fact]
    public void ReloadStopsAtAnEmptyReserve()
    {
        Play.Fresh();
        VehicleCamera view = Start();
        // With only 2 rounds in reserve, emptying the magazine reloads just those 2. The bar shows
        // 2/12 and the reserve 0, and one more shot leaves 1/12 with nothing left to refill.
        view.carScript.BulletsAmount = 2;
        for (int i = 0; i < 13; i++)
        {
            view.ShootingMode(1);
        }
        Play.Frames(60);
        Assert.Equal(2 / 12f, Magazine(view));
        Assert.Equal(0, view.carScript.BulletsAmount);
        view.ShootingMode(1);
        Play.Frames(1);
        Assert.Equal(1 / 12f, Magazine(view));
    }

    [Fact]
    public void NitroBoostsBlursHurtsZombiesAndStopsWhenEmpty()
    {
        Play.Fresh();
        VehicleCamera view = Start();
        HealthBar zombie = Play.Cling(view.carScript).GetChild(0).GetComponent<HealthBar>();
        view.CarShift();
        Play.Frames(30);
        Assert.Equal(Color.green, view.nitro.color);
        Assert.True(view.carScript.shifting);
        Assert.True(view.carScript.powerShift < 100);
        Assert.True(view.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled);
        Assert.True(zombie.health < 100);

        Play.Frames(150);
        Assert.False(view.carScript.shift);
        Assert.Equal(Color.grey, view.nitro2.color);
    }

    [Fact]
    public void ClingingZombiesDrainHealthPulseTheirButtonAndEndTheRun()
    {
        Play.Fresh();
        VehicleCamera view = Start();
        Play.Cling(view.carScript);
        // With no shield bought the shield text reads 0. Only the shot button for the occupied
        // slot, index 1, is visible.
        Play.Frames(30);
        Assert.True(view.carScript.health < 100);
        Assert.Equal("0", view.GetComponent<GameMenu>().shieldText.text);
        Assert.NotEqual(0, view.ShotButtons[1].color.a);
        Assert.Equal(0, view.ShotButtons[0].color.a);

        view.ShootStartInvoke(2);
        Play.Frames(20);
        view.ShootEndInvoke(2);
        float hurt = view.carScript.health;
        Play.Frames(30);
        Assert.True(view.carScript.health > hurt);

        Play.Cling(view.carScript);
        view.carScript.health = 0.01f;
        Play.Frames(5);
        Assert.True(view.GetComponent<GameMenu>().GameFinish);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BoughtShieldIsDrainedBeforeHealth()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("CurrentShield", 1);
        VehicleCamera view = Start();
        Play.Cling(view.carScript);
        Play.Frames(30);
        Assert.True(view.carScript.shield < 100);
        Assert.Equal(100, view.carScript.health);
    }

    [Fact]
    public void KeyRStartsTheGameSceneAgain()
    {
        Play.Fresh();
        VehicleCamera view = Start();
        // Health 0 ends the run. Pressing R reloads the scene, so a new car is found with full
        // health and time running again.
        view.carScript.health = 0;
        Play.Frames(2);
        Engine.Press(KeyCode.R);
        Play.Frames(2);
        VehicleControl car = Object.FindObjectOfType<VehicleControl>();
        Assert.NotSame(view.carScript, car);
        Assert.Equal(100, car.health);
        Assert.Equal(1, Time.timeScale);
    }
}
