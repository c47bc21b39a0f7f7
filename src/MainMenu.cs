/*
 * Drives the main menu scene of a driving game: it switches between the menu, settings and garage
 * panels, lets the player browse and buy cars, three guns, a shield and nitro, and stores each
 * purchase, choice and setting in PlayerPrefs. Awake rebuilds the UI from the saved keys (owned
 * guns, shield, nitro, cars, money, audio, quality and steering). Start sends saved kills,
 * distance and money to Unity's Social API when the user is signed in. Update refreshes the money
 * label and the stat sliders every frame. Gun and shield purchases take two calls: the first opens
 * a confirm panel and remembers the item, and the second, from the confirm button, pays for it.
 * The balance lives in myMoney and is written back to the MyMoney key after each purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Menu controller; its serialized nested classes only group inspector references and prices.
/// </summary>
public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Garage-only objects: CurrentPanel shows both for the garage panel and hides them for the
    /// other panels.
    /// </summary>
    public GameObject carDetailsCanvas;
    public GameObject carDetailsObject;

    /// <summary>
    /// Scene roots toggled by this class. CurrentPanel switches MainMenu and CarGarage, and
    /// SettingActive switches Settings. The three buy panels and NotEnoughMoney are only ever
    /// activated here.
    /// </summary>
    [System.Serializable]
    public class Panels
    {
        public Transform MainMenu;
        public Transform CarGarage;
        public Transform Settings;
        public Transform BuyPanel;
        public Transform BuyPanelGuns;
        public Transform BuyPanelShield;
        public Transform NotEnoughMoney;
    }
    public Panels GamePanels;

    /// <summary>
    /// The quality buttons and the button/tilt pair show the current choice by tinting their Image
    /// green and the others white.
    /// </summary>
    [System.Serializable]
    public class SettingsPanel
    {
        public UnityEngine.UI.Button verylow;
        public UnityEngine.UI.Button low;
        public UnityEngine.UI.Button medium;
        public UnityEngine.UI.Button high;
        public UnityEngine.UI.Toggle game;
        public UnityEngine.UI.Toggle music;
        public UnityEngine.UI.Button button;
        public UnityEngine.UI.Button tilt;
    }
    public SettingsPanel settingPanel;

    /// <summary>
    /// One garage entry. Its array index n is the suffix of its BoughtCar key and the value stored
    /// under CurrentCar.
    /// </summary>
    [System.Serializable]
    public class CarSetting
    {
        public Transform Car;
        public string Name = "Car1";
        public int price = 20000;
        /// <summary>
        /// Bought is not set in the inspector. Awake fills it from the BoughtCar keys, and BuyCar
        /// sets it on purchase.
        /// </summary>
        [HideInInspector]
        public bool Bought = false;
    }
    public CarSetting[] carSettings;

    /// <summary>
    /// Each Text labels one gun. Its parent Image is the gun's highlight and is tinted green when
    /// that gun is selected, and the text itself turns green and reads Unlocked once the gun is
    /// owned. BuyGun indices 0, 1 and 2 map to Gun1, Gun2 and Gun3.
    /// </summary>
    [System.Serializable]
    public class GunsPanelsClass
    {
        public UnityEngine.UI.Text Gun1;
        public int Gun1price;

        public UnityEngine.UI.Text Gun2;
        public int Gun2price;

        public UnityEngine.UI.Text Gun3;
        public int Gun3price;
    }
    public GunsPanelsClass GunsPanel;

    /// <summary>
    /// Same layout for the shield (BuyShield index 0) and nitro (index 1). Ownership of these two
    /// is kept only in the CurrentShield and CurrentNitro keys, not in fields.
    /// </summary>
    [System.Serializable]
    public class ShieldsPanelsClass
    {
        public UnityEngine.UI.Text Shield;
        public int ShieldPrice;

        public UnityEngine.UI.Text Nitro;
        public int NitroPrice;
    }
    public ShieldsPanelsClass ShieldsPanel;

    /// <summary>
    /// Confirm-dialog texts. BuyGun, BuyShield and RefreshCarDetails fill Name and Price before the
    /// matching panel is shown.
    /// </summary>
    [System.Serializable]
    public class BuyPanelClass
    {
        public UnityEngine.UI.Text Name;
        public UnityEngine.UI.Text Price;
        public UnityEngine.UI.Button Yes;


    }
    public BuyPanelClass buyPanelCar;
    public BuyPanelClass buyPanelGuns;
    public BuyPanelClass buyPanelShields;
    
    /// <summary>
    /// Lifetime distance and kills, loaded in Awake from AllDistance and EnemyKill and only shown
    /// as text in this class.
    /// </summary>
    private float myDistance;
    private int myKilled;
    /// <summary>
    /// Current balance. The inspector value is the starting money and is used only while no MyMoney
    /// key exists.
    /// </summary>
    public int myMoney = 10000;
    /// <summary>
    /// Gun ownership flags (with Gun2Active and Gun3Active below), mirrored to the keys of the same
    /// names. Gun 1 starts owned, and Awake also sets its key to 1 on a fresh save.
    /// </summary>
    private bool Gun1Active = true;
    public Text myMoneyText;
    public Text myKilledText;
    public Text myDistanceText;
    public Text carNameText;
    public Text carPriceText;
    public Slider GunsSlider;
    public Slider PowerSlider;
    public Slider SpeedSlider;
    public Slider axleSlider;
    public Toggle audioToggle;
    public Toggle musicToggle;
    public Toggle vibrationToggle;
    public Button buyButton;
    /// <summary>
    /// Receives a new animator controller in Race so the closing transition plays before the game
    /// scene loads.
    /// </summary>
    public Animator screenEffect;
    //EDIT YOUR PACKAGE NAME WITH APP
    public string packageName;
    //EDIT YOUR PUBLISHER NAME WITH APP
    public string publisherName;
    public string GameLinkFacebook;
    /// <summary>
    /// The integer values match the argument of CurrentPanel, which casts a UI int straight to this
    /// enum. Only MenuPan lets Escape quit.
    /// </summary>
    public enum ePanels
    {
        MenuPan = 0,
        SettingsPan = 1,
        CarGaragePan = 2
    }
    private ePanels activePanel;




    /// <summary>
    /// The garage car on show. DefCarNumber is its index into carSettings and must stay inside the
    /// array, because every garage method indexes with it directly.
    /// </summary>
    private CarSetting DefCar;
    [HideInInspector]
    public int DefCarNumber = 0;

    /// <summary>
    /// CurrentBuyGun and CurrentBuyShield remember the item whose confirm panel is open. activeBuy
    /// is true only during the confirming call from BuyGunActive or BuyShieldActive, and BuyGun or
    /// BuyShield clears it when they finish.
    /// </summary>
    private int CurrentBuyGun;
    private bool activeBuy;

    private int CurrentBuyShield;

    private bool Gun2Active = false;
    private bool Gun3Active = false;

    /// <summary>
    /// Second step of a gun purchase, wired to the confirm button. With activeBuy set, BuyGun skips
    /// the confirm panel and pays for the gun stored in CurrentBuyGun.
    /// </summary>
    public void BuyGunActive()
    {
        activeBuy = true;
        BuyGun(CurrentBuyGun);
    }
    //-------------------------------
    //Guns
    public void BuyGun(int current)
    {
        // An owned gun is selected at once. An unowned gun needs enough money; the first call then
        // only fills and opens the confirm panel and returns, and the confirming call deducts the
        // price, saves ownership and money, and selects the gun. Example: with Gun2price 5000 and
        // myMoney 8000, the first call shows Shotgun 5000, and confirming leaves 3000 in MyMoney
        // and sets CurrentGun to 1.
        CurrentBuyGun = current;
        // An index other than 0, 1 or 2 matches no case, so the call only stores CurrentBuyGun and
        // clears activeBuy.
        switch (current)
        {
            case 0:
                // An owned gun passes this check whatever the balance is.
                if (myMoney >= GunsPanel.Gun1price || Gun1Active == true)
                {
                    if (Gun1Active == false && activeBuy == false)
                    {
                        buyPanelGuns.Name.text = " Colt ";
                        buyPanelGuns.Price.text = GunsPanel.Gun1price.ToString();
                        Debug.Log("itt");
                        GamePanels.BuyPanelGuns.gameObject.SetActive(true);
                        return;
                    }
                    else
                    {
                        // CurrentGun is the selection key that Awake reads back to position the
                        // slider.
                        PlayerPrefs.SetInt("CurrentGun", 0);

                        // The slider thirds stand for guns 0, 1 and 2, and Awake uses the same
                        // values.
                        GunsSlider.value = 0.33333f;

                        GunsPanel.Gun1.text = "Unlocked";

                        GunsPanel.Gun1.color = Color.green;
                        

                        // Payment happens only on the first purchase, so an owned gun is
                        // reselected for free.
                        if (Gun1Active == false)
                        {
                            myMoney -= GunsPanel.Gun1price;

                            PlayerPrefs.SetInt("Gun1Active", 1);
                            PlayerPrefs.SetInt("MyMoney", myMoney);
                            Gun1Active = true;
                        }
                    }
                }
                else
                {
                    GamePanels.NotEnoughMoney.gameObject.SetActive(true);
                }
                // The highlight runs after both the selection branch and the not-enough-money
                // branch, but not after the early return.
                GunsPanel.Gun1.transform.parent.gameObject.GetComponent<Image>().color = Color.green;
                GunsPanel.Gun2.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
                GunsPanel.Gun3.transform.parent.gameObject.GetComponent<Image>().color = Color.white;


                break;
            case 1:
                if (myMoney >= GunsPanel.Gun2price || Gun2Active == true)
                {
                    if (Gun2Active == false && activeBuy == false)
                    {
                        buyPanelGuns.Name.text = " Shotgun ";
                        buyPanelGuns.Price.text = GunsPanel.Gun2price.ToString();

                        GamePanels.BuyPanelGuns.gameObject.SetActive(true);
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("CurrentGun", 1);

                        GunsSlider.value = 0.66666f;

                        GunsPanel.Gun2.text = "Unlocked";

                        GunsPanel.Gun2.color = Color.green;

                        if (Gun2Active == false)
                        {
                            myMoney -= GunsPanel.Gun2price;

                            PlayerPrefs.SetInt("Gun2Active", 1);
                            PlayerPrefs.SetInt("MyMoney", myMoney);
                            Gun2Active = true;
                        }
                    }
                }
                else
                {
                    GamePanels.NotEnoughMoney.gameObject.SetActive(true);
                }

                GunsPanel.Gun2.transform.parent.gameObject.GetComponent<Image>().color = Color.green;
                GunsPanel.Gun1.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
                GunsPanel.Gun3.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
                break;
            case 2:
                if (myMoney >= GunsPanel.Gun3price || Gun3Active == true)
                {
                    if (Gun3Active == false && activeBuy == false)
                    {
                        buyPanelGuns.Name.text = "M4";
                        buyPanelGuns.Price.text = GunsPanel.Gun3price.ToString();
                        GamePanels.BuyPanelGuns.gameObject.SetActive(true);
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("CurrentGun", 2);

                        GunsSlider.value = 1;

                        GunsPanel.Gun3.text = "Unlocked";

                        GunsPanel.Gun3.color = Color.green;

                        if (Gun3Active == false)
                        {
                            myMoney -= GunsPanel.Gun3price;

                            PlayerPrefs.SetInt("Gun3Active", 1);
                            PlayerPrefs.SetInt("MyMoney", myMoney);
                            Gun3Active = true;
                        }
                    }
                }
                else
                {
                    GamePanels.NotEnoughMoney.gameObject.SetActive(true);
                }
                GunsPanel.Gun3.transform.parent.gameObject.GetComponent<Image>().color = Color.green;
                GunsPanel.Gun2.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
                GunsPanel.Gun1.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
                break;
        }


        // This line is skipped only by the early return, which is taken only while activeBuy is
        // already false.
        activeBuy = false;
    }

    /// <summary>
    /// Same two-step pattern as BuyGunActive, for the shield and nitro: this second call pays for the
    /// item picked last.
    /// </summary>
    public void BuyShieldActive()
    {
        activeBuy = true;
        BuyShield(CurrentBuyShield);
    }



    //Shields
    public void BuyShield(int current)
    {
        // An owned item does nothing. An unowned item with enough money opens the confirm panel on
        // the first call and is paid for on the confirming call. Unlike BuyGun, there is no early
        // return, no selection slider and no highlight.
        CurrentBuyShield = current;

        switch (current)
        {
            case 0:
                // An owned shield skips the money check, so tapping it never shows the
                // not-enough-money panel.
                if (myMoney >= ShieldsPanel.ShieldPrice || PlayerPrefs.GetInt("CurrentShield") == 1)
                {
                    // GetInt returns 0 for a missing key, so an item never saved counts as not
                    // owned.
                    if (PlayerPrefs.GetInt("CurrentShield") == 0)
                    {
                        if (activeBuy == false)
                        {
                            buyPanelShields.Name.text = "Shield";
                            buyPanelShields.Price.text = ShieldsPanel.ShieldPrice.ToString();

                            GamePanels.BuyPanelShield.gameObject.SetActive(true);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("CurrentShield", 1);

                            ShieldsPanel.Shield.text = "Unlocked";

                            ShieldsPanel.Shield.color = Color.green;

                            myMoney -= ShieldsPanel.ShieldPrice;
                            PlayerPrefs.SetInt("MyMoney", myMoney);
                        }
                    }
                }
                else
                {
                    GamePanels.NotEnoughMoney.gameObject.SetActive(true);
                }

                break;
            case 1:
                if (myMoney >= ShieldsPanel.NitroPrice || PlayerPrefs.GetInt("CurrentNitro") == 1)
                {
                    if (PlayerPrefs.GetInt("CurrentNitro") == 0)
                    {
                        if (activeBuy == false)
                        {
                            buyPanelShields.Name.text = "Nitro";
                            buyPanelShields.Price.text = ShieldsPanel.NitroPrice.ToString();

                            GamePanels.BuyPanelShield.gameObject.SetActive(true);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("CurrentNitro", 1);

                            ShieldsPanel.Nitro.text = "Unlocked";

                            ShieldsPanel.Nitro.color = Color.green;

                            myMoney -= ShieldsPanel.NitroPrice;
                            PlayerPrefs.SetInt("MyMoney", myMoney);
                        }
                    }
                }
                else
                {
                    GamePanels.NotEnoughMoney.gameObject.SetActive(true);
                }
                break;
        }
        activeBuy = false;
    }

    /// <summary>
    /// Saves the steering slider under AxleSteerCon. Awake restores it and treats a stored 0 as
    /// unset.
    /// </summary>
    public void EditAxleSteer()
    {
        PlayerPrefs.SetFloat("AxleSteerCon", axleSlider.value);
    }

    public void ShareOnFacebook()
    {
        Application.OpenURL(GameLinkFacebook);
    }


    /// <summary>
    /// The parameter hides the activePanel field. Only the Settings object is switched, and the
    /// field keeps its value.
    /// </summary>
    public void SettingActive(bool activePanel)
    {
        GamePanels.Settings.gameObject.SetActive(activePanel);
    }

    public void ClickRateButton()
    {
        Application.OpenURL("market://details?id=" + packageName);
    }
    public void ClickMoreButton()
    {
        Application.OpenURL("market://search?q=pub:" + publisherName);
    }
    public void ClickExitButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Before switching panels, this resyncs the shown car whenever the saved CurrentCar differs
    /// from DefCarNumber, so the garage opens on the last selected car.
    /// </summary>
    public void CurrentPanel(int Panel)
    {
        activePanel = (ePanels)Panel;

        if (DefCarNumber != PlayerPrefs.GetInt("CurrentCar"))
        {
            DefCarNumber = PlayerPrefs.GetInt("CurrentCar");
            foreach (CarSetting set in carSettings)
            {
                // Reference comparison on class instances: the selected entry is shown and every
                // other entry is hidden.
                if (set == carSettings[DefCarNumber])
                {
                    set.Car.gameObject.SetActive(true);
                    DefCar = set;
                }
                else
                {
                    set.Car.gameObject.SetActive(false);
                }
            }
        }

        switch (activePanel)
        {
            case ePanels.MenuPan:
                carDetailsCanvas.SetActive(false);
                carDetailsObject.SetActive(false);
                GamePanels.MainMenu.gameObject.SetActive(true);
                GamePanels.CarGarage.gameObject.SetActive(false);
                break;
            // Settings hides the menu and the garage but does not itself show the Settings object;
            // SettingActive does that.
            case ePanels.SettingsPan:
                carDetailsCanvas.SetActive(false);
                carDetailsObject.SetActive(false);
                GamePanels.MainMenu.gameObject.SetActive(false);
                GamePanels.CarGarage.gameObject.SetActive(false);
                break;
            case ePanels.CarGaragePan:
                // The car texts are refreshed before the garage becomes visible.
                RefreshCarDetails();
                carDetailsCanvas.SetActive(true);
                carDetailsObject.SetActive(true);
                GamePanels.MainMenu.gameObject.SetActive(false);
                GamePanels.CarGarage.gameObject.SetActive(true);
                break;
        }
    }

    //Garage-------------------------------

    public void BuyCar()
    {
        // Buys the car on show only if it is affordable and not yet owned; any other case opens
        // NotEnoughMoney.
        if (myMoney >= carSettings[DefCarNumber].price && carSettings[DefCarNumber].Bought == false)
        {
            PlayerPrefs.SetInt("BoughtCar" + DefCarNumber.ToString(), 1);
            myMoney -= carSettings[DefCarNumber].price;

            // A balance that lands on 0 is raised to 1.
            if (myMoney <= 0)
            {
                myMoney = 1;
            }
            PlayerPrefs.SetInt("MyMoney", myMoney);
            carSettings[DefCarNumber].Bought = true;

            // A bought car becomes the selected car at once, and RefreshCarDetails then hides the
            // buy button.
            PlayerPrefs.SetInt("CurrentCar", DefCarNumber);

            RefreshCarDetails();
        }
        else
        {
            GamePanels.NotEnoughMoney.gameObject.SetActive(true);
        }
    }


    public void NextCar()
    {
        DefCarNumber += 1;
        // Mathf.Repeat wraps the index: with 5 cars, 4 + 1 = 5 becomes 0, and in BackCar 0 - 1 =
        // -1 becomes 4.
        DefCarNumber = (int)Mathf.Repeat(DefCarNumber, carSettings.Length);
        foreach (CarSetting set in carSettings)
        {
            if (set == carSettings[DefCarNumber])
            {
                set.Car.gameObject.SetActive(true);
                DefCar = set;
            }
            else
            {
                set.Car.gameObject.SetActive(false);
            }
        }
        RefreshCarDetails();
    }
    //Back Car
    public void BackCar()
    {
        // Mirror of NextCar, using the same wrap.
        DefCarNumber -= 1;
        DefCarNumber = (int)Mathf.Repeat(DefCarNumber, carSettings.Length);
        foreach (CarSetting set in carSettings)
        {
            if (set == carSettings[DefCarNumber])
            {
                set.Car.gameObject.SetActive(true);
                DefCar = set;
            }
            else
            {
                set.Car.gameObject.SetActive(false);
            }
        }
        RefreshCarDetails();
    }

    //Refresh Car
    public void RefreshCarDetails()
    {
        // Viewing an owned car saves it as CurrentCar, so browsing onto an owned car selects it.
        // An unowned car leaves the previous choice saved and shows its price and the buy button.
        if (carSettings[DefCarNumber].Bought)
        {
            carNameText.text = carSettings[DefCarNumber].Name;
            carPriceText.text = "Bought";
            PlayerPrefs.SetInt("CurrentCar", DefCarNumber);
            buyButton.gameObject.SetActive(false);
        }
        else
        {
            carNameText.text = carSettings[DefCarNumber].Name;
            // The label says Score, but the number is the price that BuyCar subtracts from
            // myMoney.
            carPriceText.text = "Score: " + carSettings[DefCarNumber].price.ToString();
            buyPanelCar.Name.text = carSettings[DefCarNumber].Name;
            buyPanelCar.Price.text = carSettings[DefCarNumber].price.ToString();
            buyButton.gameObject.SetActive(true);
        }
    }

    //End Garage---------------------------

    //Control Mode
    public void SetControlMode(int mode)
    {
        // 0 highlights the button control and any other value highlights tilt. The raw mode is
        // saved under Control, and Awake passes 1 when the key is missing.
        if (mode == 0)
        {
            settingPanel.button.GetComponent<Image>().color = Color.green;
            settingPanel.tilt.GetComponent<Image>().color = Color.white;
        }
        else
        {
            settingPanel.button.GetComponent<Image>().color = Color.white;
            settingPanel.tilt.GetComponent<Image>().color = Color.green;
        }
        PlayerPrefs.SetInt("Control", mode);
    }
    //Control Mode End
    //Quality Setting
    public void QualitySetting(int quality)
    {
        // Menu levels 1 to 4 map to Unity quality levels 0 to 3, and passing true applies
        // expensive changes at once. A value outside 1 to 4 still sets the level and is saved, but
        // no button is highlighted.
        QualitySettings.SetQualityLevel((quality - 1), true);
        PlayerPrefs.SetInt("QualitySettings", quality);
        if (quality == 1)
        {
            settingPanel.verylow.GetComponent<Image>().color = Color.green;
            settingPanel.low.GetComponent<Image>().color = Color.white;
            settingPanel.medium.GetComponent<Image>().color = Color.white;
            settingPanel.high.GetComponent<Image>().color = Color.white;
        }
        if (quality == 2)
        {
            settingPanel.verylow.GetComponent<Image>().color = Color.white;
            settingPanel.low.GetComponent<Image>().color = Color.green;
            settingPanel.medium.GetComponent<Image>().color = Color.white;
            settingPanel.high.GetComponent<Image>().color = Color.white;
        }
        if (quality == 3)
        {
            settingPanel.verylow.GetComponent<Image>().color = Color.white;
            settingPanel.low.GetComponent<Image>().color = Color.white;
            settingPanel.medium.GetComponent<Image>().color = Color.green;
            settingPanel.high.GetComponent<Image>().color = Color.white;
        }
        if (quality == 4)
        {
            settingPanel.verylow.GetComponent<Image>().color = Color.white;
            settingPanel.low.GetComponent<Image>().color = Color.white;
            settingPanel.medium.GetComponent<Image>().color = Color.white;
            settingPanel.high.GetComponent<Image>().color = Color.green;
        }
    }
    //Quality Setting End
    //Audio Setting
    public void DisableAudioButton(Toggle toggle)
    {
        // These prefs flags are inverted: 0 means enabled and 1 means disabled, so a missing key,
        // which reads as 0, means on. Setting AudioListener.volume mutes all sound.
        if (toggle.isOn)
        {
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("AudioActive", 0);
        }
        else
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("AudioActive", 1);
        }
    }
    //Music Setting
    public void DisableMusicButton(Toggle toggle)
    {
        // Music is the AudioSource on this object, and only that source is muted.
        if (toggle.isOn)
        {
            GetComponent<AudioSource>().mute = false;
            PlayerPrefs.SetInt("MusicActive", 0);
        }
        else
        {
            GetComponent<AudioSource>().mute = true;
            PlayerPrefs.SetInt("MusicActive", 1);
        }
    }

    /// <summary>
    /// Only the flag is stored here, with the same inverted meaning where 0 is on.
    /// </summary>
    public void DisableVibration(Toggle toggle)
    {
        if (toggle.isOn)
        {
            PlayerPrefs.SetInt("VibrationActive", 0);

        }
        else
        {
            PlayerPrefs.SetInt("VibrationActive", 1);
        }
    }
    //Erase Save
    public void EraseSave()
    {
        // Deletes every PlayerPrefs key, not only this menu's keys, then reloads scene 0 so that
        // Awake rebuilds the defaults.
        PlayerPrefs.DeleteAll();
        DefCarNumber = 0;
        Application.LoadLevel(0);
    }

    public void Race()
    {
        // Sound is cut during the transition.
        AudioListener.volume = 0;
        screenEffect.runtimeAnimatorController = Resources.Load("ScreenEffectClosed") as RuntimeAnimatorController;
        // The 1.5 second delay lets the closing animation play before scene 1 loads.
        StartCoroutine(LoadLevelGame(1.5f));
    }

    IEnumerator LoadLevelGame(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Application.LoadLevel(1);
    }

    // Google Play Services 

    public void CheckAchievement()
    {
        // Each threshold is a separate check, so 10000 kills reports all three kill achievements.
        // A progress of 100.0 marks each one complete, and the callbacks ignore the result.
        int enemyKilled = PlayerPrefs.GetInt("EnemyKill", 0);
        if (enemyKilled >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_KILLS_100", 100.0f, (bool success) => { });
        }
        if (enemyKilled >= 1000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_KILLS_1000", 100.0f, (bool success) => { });
        }
        if (enemyKilled >= 10000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_KILLS_10000", 100.0f, (bool success) => { });
        }

        float allDistance = PlayerPrefs.GetFloat("AllDistance", 0);
        if (allDistance >= 10)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_10", 100.0f, (bool success) => { });
        }
        if (allDistance >= 50)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_50", 100.0f, (bool success) => { });
        }
        if (allDistance >= 1000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_1000", 100.0f, (bool success) => { });
        }

        // The money achievements use the current saved balance, which spending lowers, not a
        // running total.
        int allMoney = PlayerPrefs.GetInt("MyMoney", 0);
        if (allMoney >= 10000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MONEY_10000", 100.0f, (bool success) => { });
        }
        if (allMoney >= 100000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MONEY_100000", 100.0f, (bool success) => { });
        }
        if (allMoney >= 1000000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MONEY_1000000", 100.0f, (bool success) => { });
        }
    }

    public void CheckLeaderboard()
    {

        //Score by Enemy Killed
        int enemyKilled = PlayerPrefs.GetInt("EnemyKill", 0);
        // Zero values are not submitted.
        if (enemyKilled > 0)
        {
            Social.ReportScore(enemyKilled, "LEADERBOARD_ID_KILLS", (bool success) => { });
        }

        //Score by Travel Distance
        float allDistance = PlayerPrefs.GetFloat("AllDistance", 0);
        if (allDistance > 0)
        {
            // Distance is truncated to whole units, so 12.9 is reported as 12.
            Social.ReportScore((long)allDistance, "LEADERBOARD_ID_DISTANCE", (bool success) => { });
        }

        //Score by Total Money
        int allMoney = PlayerPrefs.GetInt("MyMoney", 0);
        if (allMoney > 0)
        {
            Social.ReportScore(allMoney, "LEADERBOARD_ID_MONEY", (bool success) => { });
        }
    }

    public void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    // Google Play Services 

    // Use this for initialization
    void Start()
    {
        // Reports are sent only when the user is already signed in. Otherwise this call only
        // starts sign-in and ignores the outcome, so nothing is reported during this run of Start.
        if (Social.localUser.authenticated)
        {
            CheckAchievement();
            CheckLeaderboard();
        }
        else
        {
            Social.localUser.Authenticate((bool success) => { });
        }

    }



    void Awake()
    {
        // Resets timeScale to 1 so that a paused or scaled value from another scene does not carry
        // into the menu.
        Time.timeScale = 1;
        // On first run, gun 1 is owned by default.
        if (!PlayerPrefs.HasKey("Gun1Active"))
        {
            PlayerPrefs.SetInt("Gun1Active", 1);
        }
        if (PlayerPrefs.GetInt("Gun1Active") == 1)
        {
            GunsPanel.Gun1.text = "Unlocked";

            GunsPanel.Gun1.color = Color.green;
            GunsPanel.Gun1.transform.parent.gameObject.GetComponent<Image>().color = Color.green;
            GunsPanel.Gun2.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
            GunsPanel.Gun3.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
            
            Gun1Active = true;
        }

        // Guns are checked in order, and each owned gun repaints all three highlights. The
        // highlight therefore ends on the highest owned gun, not on CurrentGun.
        if (PlayerPrefs.GetInt("Gun2Active") == 1)
        {
            GunsPanel.Gun2.text = "Unlocked";

            GunsPanel.Gun2.color = Color.green;
            GunsPanel.Gun2.transform.parent.gameObject.GetComponent<Image>().color = Color.green;
            GunsPanel.Gun3.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
            GunsPanel.Gun1.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
            
            Gun2Active = true;
        }
        if (PlayerPrefs.GetInt("Gun3Active") == 1)
        {
            GunsPanel.Gun3.text = "Unlocked";

            GunsPanel.Gun3.color = Color.green;
            GunsPanel.Gun3.transform.parent.gameObject.GetComponent<Image>().color = Color.green;
            GunsPanel.Gun2.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
            GunsPanel.Gun1.transform.parent.gameObject.GetComponent<Image>().color = Color.white;
            
            Gun3Active = true;
        }

        // CurrentGun reads 0 when absent. Any other unknown value leaves the slider as it is.
        switch (PlayerPrefs.GetInt("CurrentGun"))
        {
            case 0:
                GunsSlider.value = 0.33333f;
                break;
            case 1:
                GunsSlider.value = 0.66666f;
                break;
            case 2:
                GunsSlider.value = 1;
                break;
        }

        if (PlayerPrefs.GetInt("CurrentShield") == 1)
        {
            ShieldsPanel.Shield.text = "Unlocked";

            ShieldsPanel.Shield.color = Color.green;

        }

        if (PlayerPrefs.GetInt("CurrentNitro") == 1)
        {
            ShieldsPanel.Nitro.text = "Unlocked";

            ShieldsPanel.Nitro.color = Color.green;
        }

        // Shows the main menu. CurrentPanel reads CurrentCar itself, so the saved car is already
        // visible before DefCarNumber is loaded below.
        CurrentPanel(0);

        // A stored 0 is treated as unset and replaced by 1.
        if (PlayerPrefs.GetFloat("AxleSteerCon") == 0)
        {
            axleSlider.value = 1;
            PlayerPrefs.SetFloat("AxleSteerCon", 1);
        }
        else
        {
            axleSlider.value = (PlayerPrefs.GetFloat("AxleSteerCon"));
        }

        // The screen size is recorded only while the keys are missing or 0; later runs keep the
        // first values.
        if (PlayerPrefs.GetInt("ScreenWidth") == 0)
        {
            PlayerPrefs.SetInt("ScreenWidth", Screen.width);
        }
        if (PlayerPrefs.GetInt("ScreenHeight") == 0)
        {
            PlayerPrefs.SetInt("ScreenHeight", Screen.height);
        }

        //Initialize Control Mode
        SetControlMode(PlayerPrefs.GetInt("Control", 1));
        //Initialize Graphic Setting
        QualitySetting(PlayerPrefs.GetInt("QualitySettings", 1));

        // Car 0 is always owned. Because this key is set before the loop, the loop always finds a
        // bought car and loads MyMoney.
        PlayerPrefs.SetInt("BoughtCar0", 1);

        // The toggles and the live audio state come from the inverted flags, where 0 means on.
        vibrationToggle.isOn = PlayerPrefs.GetInt("VibrationActive") == 0 ? true : false;
        audioToggle.isOn = PlayerPrefs.GetInt("AudioActive") == 0 ? true : false;
        AudioListener.volume = PlayerPrefs.GetInt("AudioActive") == 0 ? 1 : 0;

        musicToggle.isOn = PlayerPrefs.GetInt("MusicActive") == 0 ? true : false;
        GetComponent<AudioSource>().mute = PlayerPrefs.GetInt("MusicActive") == 0 ? false : true;

        // CurrentCar reads 0 when absent and must be a valid index into carSettings.
        DefCarNumber = PlayerPrefs.GetInt("CurrentCar");
        DefCar = carSettings[DefCarNumber];

        int i = 0;
        foreach (CarSetting set in carSettings)
        {
            // The key suffix is the array index, for example BoughtCar2 for carSettings[2].
            if (PlayerPrefs.GetInt("BoughtCar" + i.ToString()) == 1)
            {
                set.Bought = true;
                // Money is only read from prefs inside this loop, and only when some car is
                // bought; with no saved money the inspector starting amount is saved.
                if (!PlayerPrefs.HasKey("MyMoney"))
                {
                    PlayerPrefs.SetInt("MyMoney", myMoney);
                }
                else
                {
                    myMoney = PlayerPrefs.GetInt("MyMoney");
                }
            }
            if (set == carSettings[DefCarNumber])
            {
                set.Car.gameObject.SetActive(true);
                DefCar = set;
            }
            else
            {
                set.Car.gameObject.SetActive(false);
            }
            i += 1;
        }
        GetComponent<AudioListener>().enabled = true;
        myDistance = PlayerPrefs.GetFloat("AllDistance", 0);
        myKilled = PlayerPrefs.GetInt("EnemyKill", 0);
        // F2 gives two decimals, so 12.5 is shown as 12.50 km.
        myDistanceText.text = myDistance.ToString("F2") + " km";
        myKilledText.text = myKilled.ToString();
    }
    void Update()
    {
        // Escape, which is also the Android back key, quits only from the main menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (activePanel == ePanels.MenuPan)
            {
                Application.Quit();
            }
        }
        // Power grows with the owned extras and the car index. With both shield and nitro owned (1
        // + 1) and car 5: 2/3 + 5/50 = 0.767. Both keys are read from prefs every frame.
        PowerSlider.value = ((PlayerPrefs.GetInt("CurrentShield") + PlayerPrefs.GetInt("CurrentNitro")) / 3f) + (DefCarNumber / 50f);
        // Speed depends only on the car index. For car 3: 0.2 + 3/17 = 0.376.
        SpeedSlider.value = (0.2f + DefCarNumber / 17f);
        myMoneyText.text = myMoney.ToString();
    }
}
