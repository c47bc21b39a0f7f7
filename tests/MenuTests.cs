/*
 * Drives the menu scene and checks what a player sees and what is saved: totals, panels, the car
 * garage, purchases, settings, erasing the save, starting a race, sign-in reports, links and
 * quitting. Each test begins from an empty PlayerPrefs, sometimes saves values first, and loads
 * scene 0 with Start. Calling Start again reloads the scene, which is how the tests show that
 * purchases and settings persist. A gun, shield or nitro is bought in two steps: the Buy call
 * opens a confirmation panel without charging, and the matching Active call pays.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene 0, the menu: a test for each job, then the rules they rest on.
public class MenuTests
{
    static MainMenu Start()
    {
        return Play.Load<MainMenu>(0);
    }

    static bool Shown(Transform panel)
    {
        return panel.gameObject.activeSelf;
    }

    [Fact]
    public void FreshInstallStartsWithDefaultsAndShowsTheSavedTotals()
    {
        Play.Fresh();
        // Totals saved by the game scene are read back here, so 12.5 is shown as "12.50 km".
        PlayerPrefs.SetFloat("AllDistance", 12.5f);
        PlayerPrefs.SetInt("EnemyKill", 7);
        MainMenu menu = Start();

        Assert.Equal("10000", menu.myMoneyText.text);
        Assert.Equal("12.50 km", menu.myDistanceText.text);
        Assert.Equal("7", menu.myKilledText.text);
        Assert.Equal("Unlocked", menu.GunsPanel.Gun1.text);
        // The gun slider stands at (index + 1) / 3, so the default gun, index 0, gives 0.33333.
        Assert.Equal(0.33333f, menu.GunsSlider.value);
        Assert.True(menu.audioToggle.isOn && menu.musicToggle.isOn && menu.vibrationToggle.isOn);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(Color.green, menu.settingPanel.tilt.GetComponent<Image>().color);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.True(Shown(menu.GamePanels.MainMenu) && !Shown(menu.GamePanels.CarGarage));
        Assert.True(menu.carSettings[0].Car.gameObject.activeSelf && !menu.carSettings[1].Car.gameObject.activeSelf);
        Assert.Equal(0.2f, menu.SpeedSlider.value);
        Assert.Equal(0, menu.PowerSlider.value);
    }

    [Fact]
    public void PanelsSwitchAndLeavingTheGarageShowsTheOwnedCar()
    {
        Play.Fresh();
        MainMenu menu = Start();
        // Panel 2 is the garage. NextCar there shows car 1 only as a preview, and leaving to panel
        // 0 brings back the owned car 0.
        menu.CurrentPanel(2);
        menu.NextCar();
        Assert.True(Shown(menu.GamePanels.CarGarage) && !Shown(menu.GamePanels.MainMenu) && menu.carDetailsCanvas.activeSelf);
        Assert.True(menu.carSettings[1].Car.gameObject.activeSelf);

        menu.CurrentPanel(0);
        Assert.True(Shown(menu.GamePanels.MainMenu) && !Shown(menu.GamePanels.CarGarage));
        Assert.True(menu.carSettings[0].Car.gameObject.activeSelf && !menu.carSettings[1].Car.gameObject.activeSelf);

        menu.CurrentPanel(1);
        menu.SettingActive(true);
        Assert.True(Shown(menu.GamePanels.Settings) && !Shown(menu.GamePanels.MainMenu));
    }

    [Fact]
    public void GarageWrapsBothWaysAndBuysTheCarShown()
    {
        Play.Fresh();
        MainMenu menu = Start();
        menu.CurrentPanel(2);
        // The garage wraps both ways. Back from the first car shows Car3, next returns to the
        // owned first car, and next again reaches one priced 8000.
        menu.BackCar();
        Assert.Equal("Car3", menu.carNameText.text);
        menu.NextCar();
        Assert.Equal("Bought", menu.carPriceText.text);
        menu.NextCar();
        Assert.Equal("Score: 8000", menu.carPriceText.text);
        Assert.True(menu.buyButton.gameObject.activeSelf);

        // A car is paid at once, with no confirmation panel: 10000 - 8000 = 2000. After a reload
        // the bought car is the one shown.
        menu.BuyCar();
        Assert.Equal("Bought", menu.carPriceText.text);
        Assert.False(Shown(menu.GamePanels.NotEnoughMoney));
        menu = Start();
        Assert.Equal("2000", menu.myMoneyText.text);
        Assert.True(menu.carSettings[1].Car.gameObject.activeSelf);
    }

    [Fact]
    public void GunIsConfirmedThenPaidUnlockedAndSelected()
    {
        Play.Fresh();
        MainMenu menu = Start();
        // BuyGun(1) only fills and opens the confirmation panel, so money stays 10000 until
        // BuyGunActive.
        menu.BuyGun(1);
        Assert.True(Shown(menu.GamePanels.BuyPanelGuns));
        Assert.Equal(" Shotgun ", menu.buyPanelGuns.Name.text);
        Assert.Equal("3000", menu.buyPanelGuns.Price.text);
        Assert.Equal(10000, menu.myMoney);

        // Paying 3000 leaves 7000, unlocks Gun2 for index 1, selects it and moves the slider to (1
        // + 1) / 3 = 0.66666.
        menu.BuyGunActive();
        Assert.Equal(7000, menu.myMoney);
        Assert.Equal("Unlocked", menu.GunsPanel.Gun2.text);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentGun"));
        Assert.Equal(0.66666f, menu.GunsSlider.value);
        Assert.Equal(Color.green, menu.GunsPanel.Gun2.transform.parent.GetComponent<Image>().color);
    }

    [Fact]
    public void ShieldAndNitroAreConfirmedThenPaidOnce()
    {
        Play.Fresh();
        MainMenu menu = Start();
        menu.BuyShield(0);
        Assert.Equal("Shield", menu.buyPanelShields.Name.text);
        Assert.Equal(10000, menu.myMoney);
        menu.BuyShieldActive();
        menu.BuyShield(1);
        Assert.Equal("Nitro", menu.buyPanelShields.Name.text);
        menu.BuyShieldActive();
        Play.Frames(1);

        // Shield and nitro together cost 10000 - 5500 = 4500, and with both owned the power slider
        // reads 2/3.
        Assert.Equal(5500, menu.myMoney);
        Assert.Equal("Unlocked", menu.ShieldsPanel.Shield.text);
        Assert.Equal("Unlocked", menu.ShieldsPanel.Nitro.text);
        Assert.Equal(2 / 3f, menu.PowerSlider.value, 4);

        // With the panel hidden, buying the owned shield again neither reopens the panel nor
        // charges.
        menu.GamePanels.BuyPanelShield.gameObject.SetActive(false);
        menu.BuyShield(0);
        menu.BuyShieldActive();
        Assert.False(Shown(menu.GamePanels.BuyPanelShield));
        Assert.Equal(5500, menu.myMoney);
    }

    [Fact]
    public void SettingsAreHighlightedAppliedAndRestoredByTheNextStart()
    {
        Play.Fresh();
        MainMenu menu = Start();
        // Control mode 0 highlights the button option. Quality argument 3 sets engine level 2 and
        // highlights medium.
        menu.SetControlMode(0);
        menu.QualitySetting(3);
        Program.Tap(menu, "DisableAudioButton", "audioToggle");
        Program.Tap(menu, "DisableMusicButton", "musicToggle");
        Program.Tap(menu, "DisableVibration", "vibrationToggle");
        menu.axleSlider.value = 0.5f;
        menu.EditAxleSteer();
        Assert.Equal(0, AudioListener.volume);
        Assert.True(menu.GetComponent<AudioSource>().mute);
        Assert.Equal(2, QualitySettings.GetQualityLevel());

        // The reload shows that each choice was saved and reapplied on start, including volume 0
        // and the muted menu music.
        menu = Start();
        Assert.Equal(Color.green, menu.settingPanel.button.GetComponent<Image>().color);
        Assert.Equal(Color.white, menu.settingPanel.tilt.GetComponent<Image>().color);
        Assert.Equal(Color.green, menu.settingPanel.medium.GetComponent<Image>().color);
        Assert.Equal(Color.white, menu.settingPanel.verylow.GetComponent<Image>().color);
        Assert.False(menu.audioToggle.isOn || menu.musicToggle.isOn || menu.vibrationToggle.isOn);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(menu.GetComponent<AudioSource>().mute);
        Assert.Equal(0.5f, menu.axleSlider.value);
    }

    [Fact]
    public void EraseSaveStartsAgainAsAFreshInstall()
    {
        Play.Fresh();
        MainMenu menu = Start();
        menu.BuyGun(2);
        menu.BuyGunActive();
        // Erasing reloads the scene within 2 frames, so the new MainMenu must be found again. Gun3
        // is back to Buy and gun 0 is selected.
        menu.EraseSave();
        Play.Frames(2);
        menu = Object.FindObjectOfType<MainMenu>();

        Assert.Equal("10000", menu.myMoneyText.text);
        Assert.Equal("Buy", menu.GunsPanel.Gun3.text);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGun"));
    }

    [Fact]
    public void RaceCutsSoundClosesTheScreenAndLoadsTheGame()
    {
        Play.Fresh();
        MainMenu menu = Start();
        // Race mutes sound and closes the screen effect at once. The game scene loads between
        // frame 40 and frame 50.
        menu.Race();
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("ScreenEffectClosed", menu.screenEffect.runtimeAnimatorController.name);
        Play.Frames(40);
        Assert.Equal(0, Application.loadedLevel);
        Play.Frames(10);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SignedInStartReportsAchievementsAndScores()
    {
        Play.Fresh();
        // The first start signs in. The second, with 150 kills and 12.9 km saved, reports
        // achievements and scores, with the distance cut to 12.
        Start();
        Assert.True(Social.localUser.authenticated);
        PlayerPrefs.SetInt("EnemyKill", 150);
        PlayerPrefs.SetFloat("AllDistance", 12.9f);
        MainMenu menu = Start();
        menu.ShowAchievement();
        menu.ShowLeaderboard();

        // Reports and opened links are read from console output, which Play.Fresh redirects.
        string said = Play.output.ToString();
        Assert.Contains("achievement ACHIEVEMENT_ID_KILLS_100 100%", said);
        Assert.Contains("achievement ACHIEVEMENT_ID_DISTANCE_10 100%", said);
        Assert.Contains("achievement ACHIEVEMENT_ID_MONEY_10000 100%", said);
        // The trailing space matches only the 1000-kill achievement, which 150 kills must not
        // report.
        Assert.DoesNotContain("KILLS_1000 ", said);
        Assert.Contains("score LEADERBOARD_ID_DISTANCE 12", said);
        Assert.Contains("score LEADERBOARD_ID_KILLS 150", said);
        Assert.Contains("achievements: ", said);
        Assert.Contains("leaderboards: ", said);
    }

    [Fact]
    public void LinksOpenAndExitOrEscapeFromTheMenuQuits()
    {
        Play.Fresh();
        MainMenu menu = Start();
        menu.ShareOnFacebook();
        menu.ClickRateButton();
        menu.ClickMoreButton();
        string said = Play.output.ToString();
        Assert.Contains("OpenURL " + menu.GameLinkFacebook, said);
        Assert.Contains("OpenURL market://details?id=com.example.zombieroad", said);
        Assert.Contains("OpenURL market://search?q=pub:ExampleStudio", said);
        menu.ClickExitButton();
        Assert.True(Engine.quitRequested);

        // The flag is cleared so that Escape alone must set it again, which it does only on the
        // main panel.
        Engine.quitRequested = false;
        Engine.Press(KeyCode.Escape);
        Play.Frames(1);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void EscapeOutsideTheMenuPanelDoesNothing()
    {
        Play.Fresh();
        MainMenu menu = Start();
        menu.CurrentPanel(2);
        Engine.Press(KeyCode.Escape);
        Play.Frames(1);
        Assert.False(Engine.quitRequested);
    }

    [Fact]
    public void WithoutTheMoneyCarGunAndShieldOpenTheNotEnoughMoneyPanel()
    {
        // Each purchase runs on its own fresh save with 100 money. The car needs NextCar first
        // because car 0 is already owned.
        foreach (System.Action<MainMenu> buy in new System.Action<MainMenu>[] { m => { m.NextCar(); m.BuyCar(); }, m => m.BuyGun(2), m => m.BuyShield(0) })
        {
            Play.Fresh();
            PlayerPrefs.SetInt("MyMoney", 100);
            MainMenu menu = Start();
            buy(menu);
            Assert.True(Shown(menu.GamePanels.NotEnoughMoney));
            Assert.False(Shown(menu.GamePanels.BuyPanelGuns) || Shown(menu.GamePanels.BuyPanelShield));
            // A refused purchase opens no confirmation panel and leaves the money at 100.
            Assert.Equal(100, menu.myMoney);
        }
    }

    [Fact]
    public void AnOwnedGunIsPickedWithAnEmptyPurse()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("MyMoney", 1);
        // Gun2Active marks gun 1 as owned, so BuyGun(1) just selects it, with no panel and no
        // charge, even with 1 money.
        PlayerPrefs.SetInt("Gun2Active", 1);
        MainMenu menu = Start();
        menu.BuyGun(1);
        Assert.False(Shown(menu.GamePanels.NotEnoughMoney) || Shown(menu.GamePanels.BuyPanelGuns));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentGun"));
        Assert.Equal(1, menu.myMoney);
    }
}
