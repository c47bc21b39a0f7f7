/*
 * Builds the two scenes in code. Register maps level 0 to Menu and level 1 to Game. Engine.Load
 * calls the builder with building set, so every script added here gets Awake only after the
 * builder returns and all its fields are wired. Small helpers make a named object under a parent
 * with an active flag, add one component to a fresh object, or add a Text with its starting
 * string. Menu fills MainMenu's public fields with panels, labels, sliders, toggles, prices and
 * three cars. Game builds the car with four slots, four zombies, and a camera whose VehicleCamera
 * and GameMenu are wired to the HUD images and three guns.
 */
using UnityEngine;
using UnityEngine.UI;

// The two scenes as the Unity scene files would hold them: objects, components and inspector values,
// wired into the scripts' public fields.
public static class Scenes
{
    /// <summary>
    /// Program's Script() treats level 0 as the menu and any other level as the game, so these
    /// numbers must stay paired this way.
    /// </summary>
    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, Game);
    }

    /// <summary>
    /// A null parent makes a root object. Passing active false also hides everything under the
    /// object, through activeInHierarchy, so their scripts get no Start or Update and
    /// FindObjectOfType skips them.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject made = new GameObject(name);
        // The parent setter keeps the world pose, so a child made here stays at the world origin
        // rather than moving to its parent's place.
        made.transform.parent = parent;
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Each call makes a fresh object; where two components must share one object, such as
    /// BuyCarButton or the settings buttons, the caller adds the second to the returned component's
    /// gameObject.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The car, gun and shield confirm dialogs share this shape: two empty labels and a Yes button,
    /// all children of the given panel.
    /// </summary>
    static MainMenu.BuyPanelClass BuyPanel(Transform panel)
    {
        return new MainMenu.BuyPanelClass
        {
            Name = Label("Name", panel, ""),
            Price = Label("Price", panel, ""),
            Yes = Add<Button>("Yes", panel)
        };
    }

    static void Menu()
    {
        GameObject owner = Make("Menu", null);
        MainMenu menu = owner.AddComponent<MainMenu>();
        owner.AddComponent<AudioSource>();
        owner.AddComponent<AudioListener>();
        menu.packageName = "com.example.zombieroad";
        menu.publisherName = "ExampleStudio";
        menu.GameLinkFacebook = "https://www.facebook.com/sharer/sharer.php?u=market://details?id=com.example.zombieroad";

        // Of the panels, only MainMenuPanel starts active; garage, settings, the three buy panels
        // and the money notice are built inactive, so nothing under them shows until a script
        // activates them.
        Transform mainPanel = Add<Image>("MainMenuPanel", null).transform;
        menu.myMoneyText = Label("Money", mainPanel, "");
        menu.myKilledText = Label("Kills", mainPanel, "");
        menu.myDistanceText = Label("Distance", mainPanel, "");
        menu.GunsSlider = Add<Slider>("GunsSlider", mainPanel);
        // Gun returns the "Buy" label, which is the child of its own frame image, so each gun's
        // text and frame are separate objects.
        Text Gun(string name)
        {
            return Label(name, Add<Image>(name + "Frame", mainPanel).transform, "Buy");
        }
        menu.GunsPanel = new MainMenu.GunsPanelsClass
        {
            Gun1 = Gun("Gun1"), Gun1price = 0,
            Gun2 = Gun("Gun2"), Gun2price = 3000,
            Gun3 = Gun("Gun3"), Gun3price = 6000
        };
        menu.ShieldsPanel = new MainMenu.ShieldsPanelsClass
        {
            Shield = Label("Shield", mainPanel, "Buy"), ShieldPrice = 2000,
            Nitro = Label("Nitro", mainPanel, "Buy"), NitroPrice = 2500
        };

        Transform garage = Add<Image>("GaragePanel", null, false).transform;
        menu.carNameText = Label("CarName", garage, "");
        menu.carPriceText = Label("CarPrice", garage, "");
        // The Image object made by Add also gets the Button, so BuyCarButton carries both
        // components.
        menu.buyButton = Add<Image>("BuyCarButton", garage).gameObject.AddComponent<Button>();

        Transform settings = Add<Image>("SettingsPanel", null, false).transform;
        menu.settingPanel = new MainMenu.SettingsPanel
        {
            verylow = Add<Button>("VeryLow", settings),
            low = Add<Button>("Low", settings),
            medium = Add<Button>("Medium", settings),
            high = Add<Button>("High", settings),
            button = Add<Button>("ButtonControl", settings),
            tilt = Add<Button>("TiltControl", settings)
        };
        // Gives each settings button an Image on the same object, so both components can be found
        // on it.
        foreach (Button button in new[] { menu.settingPanel.verylow, menu.settingPanel.low, menu.settingPanel.medium, menu.settingPanel.high, menu.settingPanel.button, menu.settingPanel.tilt })
        {
            button.gameObject.AddComponent<Image>();
        }
        // The toggles start on, which is Toggle's default, and the axle slider starts at 0.
        menu.audioToggle = Add<Toggle>("Audio", settings);
        menu.musicToggle = Add<Toggle>("Music", settings);
        menu.vibrationToggle = Add<Toggle>("Vibration", settings);
        menu.axleSlider = Add<Slider>("AxleSteer", settings);

        Transform carBuyPanel = Add<Image>("BuyPanel", null, false).transform;
        Transform gunBuyPanel = Add<Image>("BuyPanelGuns", null, false).transform;
        Transform shieldBuyPanel = Add<Image>("BuyPanelShield", null, false).transform;
        menu.buyPanelCar = BuyPanel(carBuyPanel);
        menu.buyPanelGuns = BuyPanel(gunBuyPanel);
        menu.buyPanelShields = BuyPanel(shieldBuyPanel);
        Transform notEnoughMoney = Add<Image>("NotEnoughMoney", null, false).transform;
        // No field holds this label; it shows or hides only through its parent NotEnoughMoney.
        Label("Message", notEnoughMoney, "Not enough money");

        // These are the same Transforms built above, so activating one of them shows every control
        // created under it.
        menu.GamePanels = new MainMenu.Panels
        {
            MainMenu = mainPanel,
            CarGarage = garage,
            Settings = settings,
            BuyPanel = carBuyPanel,
            BuyPanelGuns = gunBuyPanel,
            BuyPanelShield = shieldBuyPanel,
            NotEnoughMoney = notEnoughMoney
        };

        // CarDetailsCanvas and CarPlatform are active roots with no components of their own; the
        // power and speed sliders are children of the canvas.
        menu.carDetailsCanvas = Make("CarDetailsCanvas", null);
        menu.PowerSlider = Add<Slider>("Power", menu.carDetailsCanvas.transform);
        menu.SpeedSlider = Add<Slider>("Speed", menu.carDetailsCanvas.transform);
        menu.carDetailsObject = Make("CarPlatform", null);
        // Each car's model is stood for by a blank picture of it.
        menu.carSettings = new[]
        {
            new MainMenu.CarSetting { Car = Add<Image>("Car1", null).transform, Name = "Car1", price = 0 },
            new MainMenu.CarSetting { Car = Add<Image>("Car2", null).transform, Name = "Car2", price = 8000 },
            new MainMenu.CarSetting { Car = Add<Image>("Car3", null).transform, Name = "Car3", price = 30000 }
        };
        // ScreenEffect's Animator is given no controller here.
        menu.screenEffect = Add<Animator>("ScreenEffect", null);
    }

    static void Game()
    {
        // The Rigidbody is only attached; VehicleControl moves the car's transform directly.
        GameObject car = Make("Car", null);
        VehicleControl control = car.AddComponent<VehicleControl>();
        car.AddComponent<Rigidbody>();
        control.enemyPos = new[]
        {
            Make("EnemyPosBL", car.transform).transform,
            Make("EnemyPosTL", car.transform).transform,
            Make("EnemyPosBR", car.transform).transform,
            Make("EnemyPosTR", car.transform).transform
        };
        // Set after parenting, so each slot sits 1.2 to one side and 1 ahead or behind the car's
        // origin in the car's own frame, and moves with the car.
        control.enemyPos[0].localPosition = new Vector3(-1.2f, 0, -1);
        control.enemyPos[1].localPosition = new Vector3(-1.2f, 0, 1);
        control.enemyPos[2].localPosition = new Vector3(1.2f, 0, -1);
        control.enemyPos[3].localPosition = new Vector3(1.2f, 0, 1);

        // Zombies on the road ahead of the car.
        foreach (Vector3 place in new[] { new Vector3(0, 0, 12), new Vector3(4, 0, 30), new Vector3(-4, 0, 50), new Vector3(0, 0, 80) })
        {
            // Each zombie starts as a root; ZombieMovement re-parents it to a free slot once it
            // comes within reach. At z 12, the first zombie is the nearest to the car.
            GameObject zombie = Make("Zombie", null);
            zombie.transform.position = place;
            zombie.AddComponent<ZombieMovement>();
            zombie.AddComponent<HealthBar>();
        }

        // Camera, VehicleCamera, GameMenu, CameraShake and MotionBlur all sit on this one object.
        GameObject cameraObject = Make("Main Camera", null);
        cameraObject.AddComponent<Camera>();
        VehicleCamera view = cameraObject.AddComponent<VehicleCamera>();
        GameMenu hud = cameraObject.AddComponent<GameMenu>();
        cameraObject.AddComponent<Thinksquirrel.CShake.CameraShake>();
        // MotionBlur is added switched off.
        cameraObject.AddComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;

        view.target = car.transform;
        view.RoadMakerScript = Add<RoadMaker>("Road", null);
        // The two effect objects are plain active roots with no components beyond their
        // Transforms.
        view.ShootingPrefab = Make("ShotEffect", null);
        view.ShootingBloodPrefab = Make("BloodEffect", null);

        Transform canvas = Make("Canvas", null).transform;
        hud.bulletsText = Label("Bullets", canvas, "");
        hud.healthText = Label("Health", canvas, "");
        hud.shieldText = Label("Shield", canvas, "");
        view.GunReloadUI = Add<Image>("Gun", canvas);
        view.GunReloadUI2 = Add<Image>("Gun2", canvas);
        view.healhEffect = Add<Image>("HealthEffect", canvas);
        view.ShotButtons = new[] { Add<Image>("ShotBL", canvas), Add<Image>("ShotTL", canvas), Add<Image>("ShotBR", canvas), Add<Image>("ShotTR", canvas) };
        view.CarUI = new VehicleCamera.CarUIClass
        {
            barShiftGUI = Add<Image>("NitroBar", canvas),
            barBulletsGUI = Add<Image>("BulletsBar", canvas),
            barShiftGUI2 = Add<Image>("NitroBar2", canvas),
            barBulletsGUI2 = Add<Image>("BulletsBar2", canvas),
            barHealthGUI = Add<Image>("HealthBar", canvas)
        };
        view.nitro = Add<Image>("Nitro", canvas);
        view.nitro2 = Add<Image>("Nitro2", canvas);
        // The chained assignment sets nitro2 to grey first and then nitro, so both start grey.
        view.nitro.color = view.nitro2.color = Color.grey;

        // Each gun's sprite is a new Sprite that carries only the gun's name, which Show prints
        // for an Image showing it; the reload sound is an AudioSource on a child of the camera.
        VehicleCamera.Guns Gun(string name, int maxBullets, float reloadTime)
        {
            return new VehicleCamera.Guns
            {
                GunUI = new Sprite { name = name },
                maxBullets = maxBullets,
                reloadTime = reloadTime,
                reloadingSound = Add<AudioSource>(name + "Reload", cameraObject.transform)
            };
        }
        view.guns = new[] { Gun("Colt", 12, 0.5f), Gun("Shotgun", 6, 0.8f), Gun("M4", 30, 0.2f) };
    }
}
