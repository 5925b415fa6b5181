// Lobby scene.
using EasyMobile;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Checks the Lobby scene's shops and rewards. Lobby seeds the player data through its callback and
/// returns the StoreManager. Press drives the buttons, and Offline switches the network so refusal
/// panels can be checked. A purchase is checked three ways: in the lobby's text, in Data, and,
/// after a short Run, in Saved. Relaunch restarts from the intro scene, which shows that values
/// survive a restart.
/// </summary>
public class LobbyTests : World
{
    [Fact]
    public void Shops_SwitchPanelsCancelClosesThemAndBalancesShow()
    {
        StoreManager store = Lobby(d => { d.rubyAmount = 40; d.sapphireAmount = 5; d.treasureAmount = 3; d.DoublerBoost = 2; d.chargingBoost = 1; });
        LobbyManager lobby = store.lobbyManager;
        // Each seeded balance must appear unchanged in its lobby text.
        Assert.Equal(new[] { "40", "5", "3", "2", "1" }, new[] { lobby.ruby.text, lobby.sapphire.text, lobby.treasureRemainText.text,
            lobby.doublerBoostRemainText.text, lobby.chargingBoostRemainText.text });

        Press(() => store.SelectShop(1));
        Assert.True(Shown(store.planeShop) && !Shown(store.characterShop) && !Shown(store.upgradeShop));
        Press(() => store.SelectShop(2));
        Assert.True(Shown(store.upgradeShop) && !Shown(store.planeShop));
        Press(() => store.SelectShop(0));
        Assert.True(Shown(store.characterShop) && !Shown(store.upgradeShop));
        Press(store.RubyShopButton);
        Assert.True(Shown(store.rubyShop));
        Press(store.SapphireShopButton);
        Assert.True(Shown(store.sapphireShop) && !Shown(store.rubyShop));
        Press(store.TreasureButton);
        Assert.True(Shown(store.treasureShop) && !Shown(store.sapphireShop));
        Press(store.NoAdsButton);
        Assert.True(Shown(store.noAdsShop) && !Shown(store.treasureShop));

        // Model 11 cannot be bought with the seeded 40 rubies, so the buy shows buyFailed, and the
        // booster purchase then opens its ad confirmation beside it.
        store.selectModelNum = 11;
        Press(() => store.BuyButton(0), store.DoublerBoostPurchase);
        Assert.True(Shown(store.buyFailed) && Shown(store.watchAdConfirm_Booster));
        Press(store.CancelButton);
        // Cancel must close the question panel and switch off both panels themselves (activeSelf),
        // not just hide them through a parent.
        Assert.False(Shown(store.questionPanel) || store.buyFailed.activeSelf || store.watchAdConfirm_Booster.activeSelf);
    }

    [Fact]
    public void BuyCharacter_SpendsRubiesOwnsSelectsSavesAndReports()
    {
        StoreManager store = Lobby(d => d.rubyAmount = 1000);
        // The price is read from the store rather than hard-coded, so the balance checks follow
        // whatever characterPrice holds.
        int price = store.characterPrice[2];
        store.selectModelNum = 2;
        Press(() => store.BuyButton(0));
        Assert.True(Shown(store.buyConfirm));
        Press(store.OkayButton);
        Run(1.5f);
        Assert.Equal((1000 - price).ToString(), store.lobbyManager.ruby.text);
        // Model 2 is shown in slot 1 of ownedText and priceText, one below the model number.
        Assert.True(Shown(store.ownedText[1]) && !Shown(store.priceText[1]));
        PlayerData saved = Saved();
        Assert.Equal(1000 - price, saved.rubyAmount);
        Assert.True(saved.CharacterModel[2]);
        Assert.Equal(2, saved.characterSelection);
        Assert.Equal(50, GameServices.AchievementProgress["3명의 비행사"]);
    }

    [Fact]
    public void Buy_AfterTheSapphireShopWasOpened_BuysWhatItsConfirmPanelAsked()
    {
        StoreManager store = Lobby(d => { d.rubyAmount = 1000; d.sapphireAmount = 30; });
        store.selectModelNum = 2;
        // Opening the sapphire shop between the buy and Okay must not change what Okay confirms,
        // so character 2 is still bought.
        Press(store.SapphireShopButton, () => store.BuyButton(0), store.OkayButton);
        Assert.True(Data.CharacterModel[2]);
        // The upgrade costs exactly the 30 seeded sapphires, leaving 0 and raising upgradeHealth
        // to 3.
        Press(store.CancelButton, store.SapphireShopButton, () => store.UpgradeButton(0), store.OkayButton);
        Assert.Equal(3, Data.upgradeHealth);
        Assert.Equal(0, Data.sapphireAmount);
    }

    [Fact]
    public void BuyPlaneColour_SpendsRubiesOwnsSelectsSavesAndReports()
    {
        StoreManager store = Lobby(d => d.rubyAmount = 1000);
        int price = store.colorPrice[3];
        Press(() => store.SelectShop(1));
        store.selectColorNum = 3;
        Press(() => store.BuyButton(1));
        Assert.True(Shown(store.buyConfirm));
        Press(store.OkayButton);
        Run(1.5f);
        Assert.Equal((1000 - price).ToString(), store.lobbyManager.ruby.text);
        // Colour 3 is shown in slot 2 of colorOwnedText and colorPriceText, one below the colour
        // number.
        Assert.True(Shown(store.colorOwnedText[2]) && !Shown(store.colorPriceText[2]));
        PlayerData saved = Saved();
        Assert.Equal(1000 - price, saved.rubyAmount);
        Assert.True(saved.PlaneColor[3]);
        Assert.Equal(3, saved.colorSelection);
        Assert.Equal(50, GameServices.AchievementProgress["비행기 3종 색상"]);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, false)]
    [InlineData(0, true)]
    public void Buy_WithTooFewRubiesOrOffline_ShowsFailedOrDisconnectedPanel(int type, bool offline)
    {
        StoreManager store = Lobby(d => d.rubyAmount = 5);
        Press(() => store.SelectShop(type));
        // Model 2 and colour 2 are both selected, so the same setup serves either shop type with
        // only 5 rubies.
        store.selectModelNum = store.selectColorNum = 2;
        Offline(offline);
        Press(() => store.BuyButton(type));
        Assert.False(Shown(store.buyConfirm));
        // Offline wins over the price check: the disconnected panel shows instead of buyFailed,
        // and no confirmation opens.
        Assert.True(Shown(offline ? store.disconnetedNetwork : store.buyFailed));
    }

    [Fact]
    public void Upgrade_SpendsSapphiresAndTheNextRoundHasMoreHealthAndFuel()
    {
        StoreManager store = Lobby(d => d.sapphireAmount = 70);
        Press(() => store.SelectShop(2));
        Press(() => store.UpgradeButton(0));
        Assert.True(Shown(store.purchaseConfirm));
        Press(store.OkayButton);
        Assert.True(Shown(store.upgradeEffectIcon));
        // Two upgrades at 30 each take 70 to 10 sapphires, leaving health and fuel tank both at 3.
        Press(store.CancelButton, () => store.UpgradeButton(1), store.OkayButton);
        Run(1.5f);
        Assert.Equal("10", store.lobbyManager.sapphire.text);
        Assert.Equal("3", store.lobbyManager.upgradeFuelTankText.text);
        PlayerData saved = Saved();
        Assert.Equal(new[] { 10, 3, 3 }, new[] { saved.sapphireAmount, saved.upgradeHealth, saved.upgradeFuelTank });
        Assert.Equal(40, GameServices.AchievementProgress["더 좋은 비행기"]);

        Host.LoadScene("Game");
        Host.Step();
        GameManager game = Find<GameManager>();
        // The next Game scene gives 103 to the health and fuel maximums and to the starting
        // health.
        Assert.Equal(103, game.healthSlider.maxValue);
        Assert.Equal(103, game.fuelSlider.maxValue);
        Assert.Equal(103, Health.m_CurrentHealth);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Upgrade_Below30SapphiresOrOffline_IsRefused(bool offline)
    {
        // Offline is given 100 sapphires so that only the network can refuse; online is given 29,
        // one short of 30, so that only the price can.
        StoreManager store = Lobby(d => d.sapphireAmount = offline ? 100 : 29);
        Press(() => store.SelectShop(2));
        Offline(offline);
        Press(() => store.UpgradeButton(0));
        Assert.False(Shown(store.purchaseConfirm));
        Assert.True(Shown(offline ? store.disconnetedNetwork : store.buyFailed));
    }

    [Fact]
    public void Exchange_TurnsTenRubiesIntoOneSapphireKeptAfterRestart()
    {
        StoreManager store = Lobby(d => d.rubyAmount = 35);
        Press(store.SapphireShopButton);
        // With 35 rubies the count stops at 3 exchanges of 10 however often plus is pressed; minus
        // then brings it to 2.
        for (int i = 0; i < 4; i++) Press(store.ExchangePlusButton);
        Assert.Equal("3", store.exchangeNumber.text);
        Press(store.ExchangeMinusButton, store.ExchangeButton);
        Assert.True(Shown(store.exchangeConfirm));
        Press(store.OkayButton);
        Run(1.5f);
        // Two exchanges cost 20 rubies (35 to 15) and give 2 sapphires, and the counter resets to
        // 1.
        Assert.Equal("15", store.lobbyManager.ruby.text);
        Assert.Equal("2", store.lobbyManager.sapphire.text);
        Assert.Equal("1", store.exchangeNumber.text);
        Assert.Contains("수집가", GameServices.UnlockedAchievements);

        // The relaunch goes through the intro to the lobby to show that both balances were saved.
        IntroManager intro = Relaunch();
        Run(3);
        intro.LobbyButton();
        Run(1);
        Assert.Equal("2", Find<LobbyManager>().sapphire.text);
        Assert.Equal("15", Find<LobbyManager>().ruby.text);
    }

    [Fact]
    public void Exchange_MinusStopsAt1AndTooFewRubiesAreRefused()
    {
        StoreManager store = Lobby(d => d.rubyAmount = 35);
        Press(store.SapphireShopButton);
        // Minus at 1 stays at 1.
        Press(store.ExchangeMinusButton);
        Assert.Equal("1", store.exchangeNumber.text);
        Press(store.ExchangePlusButton, store.ExchangePlusButton);
        // Spending 10 rubies leaves 25, below the 30 that 3 exchanges need, so the exchange is
        // refused with buyFailed.
        store.lobbyManager.UsingRuby(10);
        Press(store.ExchangeButton);
        Assert.False(Shown(store.exchangeConfirm));
        Assert.True(Shown(store.buyFailed));
    }

    [Fact]
    public void DoublerBoosterAd_AddsOneBoosterAfterTheAd()
    {
        StoreManager store = Lobby();
        Press(store.DoublerBoostPurchase);
        Assert.True(Shown(store.watchAdConfirm_Booster));
        Press(store.OkayButton);
        Run(1.5f);
        // Okay plays a rewarded video, and after it the booster count becomes 1 in the text, the
        // panel and the saved data.
        Assert.Contains("Unity Ads: showed ad rewardedVideo", Log.ToString());
        Assert.Equal("1", store.lobbyManager.doublerBoostRemainText.text);
        Assert.True(Shown(store.boosterCharged));
        Assert.Equal(1, Saved().DoublerBoost);
        Assert.Contains("부스터 사용", GameServices.UnlockedAchievements);
    }

    [Theory]
    [InlineData("offline before")]
    [InlineData("offline at ok")]
    [InlineData("no ad ready")]
    public void BoosterAd_OfflineOrNoAd_ShowsItsPanelAndAddsNothing(string when)
    {
        StoreManager store = Lobby();
        // Only "offline before" goes offline at once; there, the confirmation never opens and Okay
        // is never pressed.
        Offline(when == "offline before");
        Press(store.DoublerBoostPurchase);
        Assert.Equal(when != "offline before", Shown(store.watchAdConfirm_Booster));
        if (when == "offline at ok") Offline();
        // After Advertisement.Reset, the test expects Okay to show notReadyAds and add no booster.
        if (when == "no ad ready") Advertisement.Reset();
        if (when != "offline before") Press(store.OkayButton);
        Assert.Equal(0, Data.DoublerBoost);
        Assert.True(Shown(when == "no ad ready" ? store.notReadyAds : store.disconnetedNetwork));
    }

    [Fact]
    public void ChargingBoosterAd_AddsOneChargingBoosterAndShowsIt()
    {
        StoreManager store = Lobby();
        Press(store.ChargingBoost);
        Assert.True(Shown(store.watchAdConfirm_Charging));
        Press(store.OkayButton);
        // No Run comes before these checks, so the charging booster is credited at the press of
        // Okay itself.
        Assert.Equal(1, Data.chargingBoost);
        Assert.Equal("1", store.lobbyManager.chargingBoostRemainText.text);
        Assert.True(Shown(store.boosterCharged));

        // The relaunch shows that the charging booster count was saved.
        IntroManager intro = Relaunch();
        Run(3);
        intro.LobbyButton();
        Run(1);
        Assert.Equal("1", Find<LobbyManager>().chargingBoostRemainText.text);
    }

    [Fact]
    public void TreasureChest_AdThenAnimationThenGemsCreditedAndSaved()
    {
        StoreManager store = Lobby(d => { d.treasureAmount = 2; d.rubyAmount = 5; });
        Press(store.TreasureButton, store.OpenTreasureChest);
        Assert.True(Shown(store.watchAdConfirm_Treasure));
        Press(store.OkayButton);
        // Okay uses up a chest at once, taking the count from 2 to 1 while getTreasure shows.
        Assert.True(Shown(store.getTreasure));
        Assert.Equal("1", store.lobbyManager.treasureRemainText.text);
        // Cancel here leaves the question panel up, as the chest animation is still running.
        Press(store.CancelButton);
        Assert.True(Shown(store.questionPanel));

        // After 6 seconds the panel is closed and the rewards are credited; the seeded 5 rubies
        // are taken off before the range check.
        Run(6);
        Assert.False(Shown(store.questionPanel));
        TreasureAmount range = store.treasureAmount;
        Assert.InRange(Data.rubyAmount - 5, range.rubyMin, range.rubyMax);
        Assert.InRange(Data.sapphireAmount, range.sapphireMin, range.sapphireMax);
        Assert.Equal(Data.rubyAmount.ToString(), store.lobbyManager.ruby.text);
        PlayerData saved = Saved();
        Assert.Equal(new[] { Data.rubyAmount, Data.sapphireAmount, 1 }, new[] { saved.rubyAmount, saved.sapphireAmount, saved.treasureAmount });
    }

    [Fact]
    public void TreasureChest_NoneLeft_ShowsNoChestPanelAndNoAd()
    {
        StoreManager store = Lobby();
        Press(store.TreasureButton, store.OpenTreasureChest);
        // With no chests seeded, the no-chest panel shows and no ad confirmation opens.
        Assert.True(Shown(store.noTreasureChest));
        Assert.False(Shown(store.watchAdConfirm_Treasure));
    }

    [Fact]
    public void PurchaseResults_CreditSaveThankAndFailedPanel()
    {
        StoreManager store = Lobby();
        Press(() => store.GetRuby(100));
        Assert.Equal("100", store.lobbyManager.ruby.text);
        Assert.True(Shown(store.thankPurchase));
        Press(store.CancelButton, () => store.GetSapphire(5));
        Assert.Equal("5", store.lobbyManager.sapphire.text);
        Assert.True(Shown(store.thankPurchase));
        // Remove Ads hides its button, hides the AppLovin ad and unlocks its achievement; the flag
        // is found saved after 1.5 seconds.
        Press(store.RemoveAds);
        Assert.False(Shown(store.removeAdsButton));
        Assert.Contains("AppLovin: ad hidden", Log.ToString());
        Assert.Contains("나의 후원자", GameServices.UnlockedAchievements);
        Run(1.5f);
        PlayerData saved = Saved();
        Assert.True(saved.removeAd);
        Assert.Equal(new[] { 100, 5 }, new[] { saved.rubyAmount, saved.sapphireAmount });

        // A failed purchase shows the purchaseFailed panel.
        Press(store.CancelButton, store.OnPurchaseFailed);
        Assert.True(Shown(store.purchaseFailed));
    }

    [Fact]
    public void LobbyLook_CameraCirclesAndPanelsPopIn()
    {
        StoreManager store = Lobby();
        Transform camera = Camera.main.transform;
        Vector3 before = camera.position;
        Run(1);
        Vector3 after = camera.position;
        Assert.True(Vector3.Distance(before, after) > 1);
        // The camera moves more than 1 unit in a second while its distance from the vertical axis
        // through the origin stays equal to 2 decimals, so it circles around that axis.
        Assert.Equal(new Vector2(before.x, before.z).magnitude, new Vector2(after.x, after.z).magnitude, 2);

        store.selectModelNum = 11;
        Press(() => store.BuyButton(0));
        Host.Step();
        // One step after opening, buyFailed is still below scale 0.2; it grows to 0.5 over a
        // second, and Cancel sets it straight back to 0.
        Assert.True(store.buyFailed.transform.localScale.x < 0.2f);
        Run(1);
        Assert.Equal(0.5f, store.buyFailed.transform.localScale.x, 2);
        Press(store.CancelButton);
        Assert.Equal(0, store.buyFailed.transform.localScale.x);
    }
}
