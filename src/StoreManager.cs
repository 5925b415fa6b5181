/*
 * Runs the lobby shop screens: character and plane-colour purchases paid in rubies, stat upgrades
 * paid in sapphires, ruby-to-sapphire exchange, and rewarded-ad offers for boosters and treasure
 * chests. Each flow runs in two steps. A button method checks the network and the balance, records
 * the pending action in whichOnePurchase and opens a confirm popup over questionPanel. OkayButton
 * then carries out whatever that mode names, saves through DataController, updates LobbyManager
 * and reports achievement progress. Ad flows finish later in HandleShowResult, which reads the
 * same mode to pick the reward, so the mode must not change while an ad is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Advertisements;

public class StoreManager : MonoBehaviour
{
    public LobbyManager lobbyManager;

    [Header ("Common UI")]
    public GameObject mainCanvas;
    /// <summary>
    /// Shop tabs and popups. Every popup is shown together with questionPanel, and CancelButton
    /// hides them all again.
    /// </summary>
    public GameObject characterShop;
    public GameObject planeShop;
    public GameObject upgradeShop;
    public GameObject questionPanel;
    public GameObject buyConfirm;
    public GameObject buySuccess;
    public GameObject buyFailed;
    public GameObject purchaseConfirm;
    public GameObject watchAdConfirm_Booster;
    public GameObject watchAdConfirm_Charging;
    public GameObject watchAdConfirm_Treasure;
    public GameObject exchangeConfirm;
    public GameObject exchangeSuccess;
    public GameObject disconnetedNetwork;
    public GameObject boosterCharged;
    public GameObject thankPurchase;
    public GameObject purchaseFailed;
    public GameObject noTreasureChest;
    public GameObject notReadyAds;

    [Header ("Character Shop")]
    public GameObject[] priceText;
    public GameObject[] ownedText;
    /// <summary>
    /// Ruby prices indexed like characterOwned. Entry 0 is never displayed, and BuyButton compares
    /// it only if selectModelNum is 0.
    /// </summary>
    public int[] characterPrice;

    [Header ("Plane Shop")]
    public GameObject[] colorPriceText;
    public GameObject[] colorOwnedText;
    public int[] colorPrice;

    [Header ("Premium Shop")]
    public GameObject rubyShop;
    public GameObject sapphireShop;
    public GameObject treasureShop;
    public GameObject noAdsShop;
    public GameObject removeAdsButton;
    public GameObject removeAdsMenuButton;

    public GameObject upgradeEffectIcon;
    /// <summary>
    /// Sapphire cost of one upgrade. UpgradeButton checks it against the balance, and OkayButton
    /// deducts it.
    /// </summary>
    public int upgradePrice = 30;
    public Text exchangeNumber;
    public GameObject treasureShining;
    public GameObject getTreasure;
    public GameObject key;
    public Image treasureChest;
    public Image shine;
    public GameObject ruby;
    public GameObject sapphire;

    /// <summary>
    /// Inclusive ruby and sapphire ranges drawn for each opened treasure chest.
    /// </summary>
    [SerializeField] public TreasureAmount treasureAmount;

    [Header ("Sound")]
    public AudioSource audioSource;
    public AudioSource effectAudioSource;
    public AudioClip buttonSound;
    public AudioClip tapSound;
    public AudioClip successSound;
    public AudioClip failedSound;
    public AudioClip plusSound;
    public AudioClip minusSound;
    public AudioClip scoringSound;
    public AudioClip treasureSound;

    [Header ("Ad")]
    public string placementId = "rewardedVideo";

    /// <summary>
    /// Indexes into characterOwned/characterPrice and colorOwned/colorPrice. Both must be at least
    /// 1 when a purchase is confirmed, because OkayButton indexes the label arrays with the value
    /// minus one.
    /// </summary>
    [HideInInspector] public int selectModelNum;
    [HideInInspector] public int selectColorNum;
    /// <summary>
    /// Pending action read by OkayButton and HandleShowResult: 0 character, 1 plane colour, 2
    /// upgrade, 3 exchange, 4 booster ad, 5 treasure ad, 6 charging ad.
    /// </summary>
    [HideInInspector] public int whichOnePurchase;

    private DataController dataController;
    private Vector3 rubyPos;
    private Vector3 sapphirePos;

    private bool[] characterOwned;
    private bool[] colorOwned;
    /// <summary>
    /// True while the treasure-chest animation runs. CancelButton ignores taps until the last
    /// sequence callback clears it.
    /// </summary>
    private bool playAnimation;

    /// <summary>
    /// Number of sapphires to receive in an exchange, at 10 rubies each. It never goes below 1 and
    /// is reset to 1 after each exchange.
    /// </summary>
    private int exchangeValue;
    private int whichOneUpgrade;
    /// <summary>
    /// Scratch counters rebuilt by a full scan on every purchase and zeroed again right after
    /// reporting.
    /// </summary>
    private int characterOwnedNumber;
    private int colorOwnedNumber;
    /// <summary>
    /// Upgrades counted toward the upgrade achievement, persisted under the "Upgrade" key and
    /// capped at 5.
    /// </summary>
    private int upgradeNumber;

    /// <summary>
    /// Scratch values for the coin-drop tweens. Each iteration overwrites them, which works because
    /// every tween reads them at the moment it is built.
    /// </summary>
    private float posX;
    private float posY;
    private float dropTime;

    private void Start () 
    {
        // Start needs an object tagged DataController in the scene. The ownership arrays are read
        // from its player data once here, and OkayButton writes them back.
        dataController = GameObject.FindWithTag("DataController").GetComponent<DataController>();
        characterOwned = dataController.playerData.CharacterModel;
        colorOwned = dataController.playerData.PlaneColor;

        exchangeValue = 1;
        exchangeNumber.text = exchangeValue.ToString();

        upgradeNumber = PlayerPrefs.GetInt("Upgrade", 0);

        // Screen-space targets that flying ruby and sapphire icons travel to. For example, on a
        // 1080×1920 screen rubies go to (108, 1728).
        rubyPos = new Vector3(Screen.width * .1f, Screen.height * .9f);
        sapphirePos = new Vector3(Screen.width * .5f, Screen.height * .9f);

        // treasure chest shine ring
        treasureShining.transform.DORotate(new Vector3(0, 0, 179), 5, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);

        if(dataController.playerData.removeAd)
        {
            removeAdsButton.SetActive(false);
            removeAdsMenuButton.SetActive(false);
        }

        // character shop
        for (int i = 1; i < characterPrice.Length; i++)
        {
            priceText[i - 1].GetComponentInChildren<Text>().text = characterPrice[i].ToString();
        }

        // Owned items swap their price label for the owned label. Item 0 is skipped, just as in
        // the price loop.
        for (int i = 1; i < characterOwned.Length; i++)
        {
            if(characterOwned[i])
            {
                priceText[i - 1].SetActive(false);
                ownedText[i - 1].SetActive(true);
            }
        }

        // plane color shop
        for (int i = 1; i < colorPrice.Length; i++)
        {
            colorPriceText[i - 1].GetComponentInChildren<Text>().text = colorPrice[i].ToString();
        }

        for (int i = 1; i < colorOwned.Length; i++)
        {
            if(colorOwned[i])
            {
                colorPriceText[i - 1].SetActive(false);
                colorOwnedText[i - 1].SetActive(true);
            }
        }
    }

    // select shop to browse
    public void SelectShop(int type)
    {
        // Shows exactly one of the three shop tabs and sets the purchase mode to match. Any type
        // other than 0 to 2 only plays the tap sound.
        audioSource.PlayOneShot(tapSound);

        if (type == 0)
        {
            whichOnePurchase = 0;

            if (!characterShop.activeInHierarchy)
            {
                characterShop.SetActive(true);
            }
            if (planeShop.activeInHierarchy)
            {
                planeShop.SetActive(false);
            }
            if (upgradeShop.activeInHierarchy)
            {
                upgradeShop.SetActive(false);
            }
        }
        else if (type == 1)
        {
            whichOnePurchase = 1;

            if (characterShop.activeInHierarchy)
            {
                characterShop.SetActive(false);
            }
            if (!planeShop.activeInHierarchy)
            {
                planeShop.SetActive(true);
            }
            if (upgradeShop.activeInHierarchy)
            {
                upgradeShop.SetActive(false);
            }
        }
        else if (type == 2)
        {
            whichOnePurchase = 2;

            if (characterShop.activeInHierarchy)
            {
                characterShop.SetActive(false);
            }
            if (planeShop.activeInHierarchy)
            {
                planeShop.SetActive(false);
            }
            if (!upgradeShop.activeInHierarchy)
            {
                upgradeShop.SetActive(true);
            }
        }
    }

    // buy button
    public void BuyButton(int type)
    {
        audioSource.PlayOneShot(tapSound);

        // Every paid flow refuses to run offline and shows the disconnected popup instead.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            questionPanel.SetActive(true);
            disconnetedNetwork.SetActive(true);
        }
        else
        {
            //Character
            if (type == 0)
            {
                // Items already owned do nothing. When the price is affordable only the confirm
                // popup opens; no rubies are deducted until OkayButton.
                if (!characterOwned[selectModelNum])
                {
                    if (lobbyManager.rubyAmount >= characterPrice[selectModelNum])
                    {
                        whichOnePurchase = 0;
                        questionPanel.SetActive(true);
                        buyConfirm.SetActive(true);
                    }
                    else
                    {
                        audioSource.PlayOneShot(failedSound);
                        questionPanel.SetActive(true);
                        buyFailed.SetActive(true);
                    }
                }
            }
            //Plane Color
            else if (type == 1)
            {
                // Same check as the character branch, using the colour arrays and selectColorNum.
                if (!colorOwned[selectColorNum])
                {
                    if (lobbyManager.rubyAmount >= colorPrice[selectColorNum])
                    {
                        whichOnePurchase = 1;
                        questionPanel.SetActive(true);
                        buyConfirm.SetActive(true);
                    }
                    else
                    {
                        audioSource.PlayOneShot(failedSound);
                        questionPanel.SetActive(true);
                        buyFailed.SetActive(true);
                    }
                }
            }
        }
    }

    // after buy button
    public void OkayButton()
    {
        // Runs the action stored in whichOnePurchase. The success popup is shown only for modes 0
        // to 3, while the ad modes 4 to 6 close their confirm popup and start an ad.
        audioSource.PlayOneShot(successSound);
        questionPanel.SetActive(true);

        
        if (whichOnePurchase == 0 || whichOnePurchase == 1 || whichOnePurchase == 2)
        {
            buySuccess.SetActive(true);
        }
        else if (whichOnePurchase == 3)
        {
            exchangeSuccess.SetActive(true);
        }
        
        
        //Character
        if (whichOnePurchase == 0)
        {
            // Purchases are confirmed here. BuyButton only checked the price, set the mode and
            // opened the confirm panel.
            buyConfirm.transform.DOScale(0, .5f);

            priceText[selectModelNum - 1].SetActive(false);
            ownedText[selectModelNum - 1].SetActive(true);
            lobbyManager.UsingRuby(characterPrice[selectModelNum]);

            characterOwned[selectModelNum] = true;
            dataController.playerData.CharacterModel = characterOwned;
            dataController.playerData.characterSelection = selectModelNum;
            dataController.SaveGame();

            lobbyManager.SelectCharacter(selectModelNum);

            // Counts every owned entry, including index 0. Progress is owned / 4 and owned / 6 as
            // a percentage; for example, 3 owned gives 75% and 50%.
            for (int i = 0; i < characterOwned.Length; i++)
            {
                if(characterOwned[i])
                {
                    characterOwnedNumber++;
                }
            }

            // 3, 5명의 비행사 달성 안내
            GameServices.ReportAchievementProgress("3명의 비행사", characterOwnedNumber / 4f * 100, null);
            GameServices.ReportAchievementProgress("5명의 비행사", characterOwnedNumber / 6f * 100, null);
            characterOwnedNumber = 0;
        }
        //Plane Color
        else if (whichOnePurchase == 1)
        {
            buyConfirm.transform.DOScale(0, .5f);

            colorPriceText[selectColorNum - 1].SetActive(false);
            colorOwnedText[selectColorNum - 1].SetActive(true);
            lobbyManager.UsingRuby(colorPrice[selectColorNum]);

            colorOwned[selectColorNum] = true;
            dataController.playerData.PlaneColor = colorOwned;
            dataController.playerData.colorSelection = selectColorNum;
            dataController.SaveGame();

            // Same counting as the character branch: 5 owned colours report 125% and about 83.3%.
            for (int i = 0; i < colorOwned.Length; i++)
            {
                if(colorOwned[i])
                {
                    colorOwnedNumber++;
                }
            }

            // 비행기 3종, 5종 색상 달성 안내
            GameServices.ReportAchievementProgress("비행기 3종 색상", colorOwnedNumber / 4f * 100, null);
            GameServices.ReportAchievementProgress("비행기 5종 색상", colorOwnedNumber / 6f * 100, null);
            colorOwnedNumber = 0;
        }
        else if (whichOnePurchase == 2)
        {
            purchaseConfirm.transform.DOScale(0, .5f);

            // Mode 2 adds 3 to the stat chosen in UpgradeButton (0 health, 1 fuel tank, 2 boost).
            // LoadPlayerAbility runs before the save so the lobby shows the new value.
            lobbyManager.UsingSapphire(upgradePrice);

            // upgrade is +3
            if (whichOneUpgrade == 0)
            {
                dataController.playerData.upgradeHealth += 3;
            }
            else if (whichOneUpgrade == 1)
            {
                dataController.playerData.upgradeFuelTank += 3;
            }
            else if (whichOneUpgrade == 2)
            {
                dataController.playerData.upgradeBoost += 3;
            }

            lobbyManager.LoadPlayerAbility();
            dataController.SaveGame();

            // upgrade effect animation, Shine + 3
            DOTween.Sequence()
                        .OnStart(() => 
                        {
                            // Shrinks the icon at once if a previous run left it visible, so the
                            // new run grows from zero.
                            if (upgradeEffectIcon.transform.localScale != Vector3.zero)
                            {
                                upgradeEffectIcon.transform.DOScale(0, 0);
                            }

                            upgradeEffectIcon.SetActive(true);
                        })
                        .Append(upgradeEffectIcon.transform.DOMoveY(upgradeEffectIcon.transform.position.y + 100, 3))
                        .Join(upgradeEffectIcon.transform.DOScale(1, 0.8f))
                        .Append(upgradeEffectIcon.transform.DOScale(0, 0))
                        .Append(upgradeEffectIcon.transform.DOMoveY(upgradeEffectIcon.transform.position.y, 0))
                        .AppendCallback(() => 
                        {
                            upgradeEffectIcon.SetActive(false);
                        })
                        .Play();

            // 나만의 비행기 달성 안내
            if (upgradeNumber < 5)
            {
                upgradeNumber++;
                PlayerPrefs.SetInt("Upgrade", upgradeNumber);

                GameServices.ReportAchievementProgress("더 좋은 비행기", upgradeNumber / 5f * 100, null);
            }
        }
        // exchange
        else if (whichOnePurchase == 3)
        {
            // Mode 3 trades 10 rubies per sapphire. For example, with exchangeValue 3 it takes 30
            // rubies and gives 3 sapphires, then GetSetRubySapphire refreshes the display.
            lobbyManager.rubyAmount -= exchangeValue * 10;
            lobbyManager.sapphireAmount += exchangeValue;
            lobbyManager.GetSetRubySapphire();

            exchangeValue = 1;
            exchangeNumber.text = exchangeValue.ToString();

            // 수집가 달성 안내
            GameServices.UnlockAchievement("수집가", null);
        }
        else if (whichOnePurchase == 4)
        {
            // Modes 4 and 6 only check that an ad is ready before showing it. The reward is
            // granted later in HandleShowResult.
            watchAdConfirm_Booster.SetActive(false);

            // 광고 충전 -> 부스터 충전
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                questionPanel.SetActive(true);
                disconnetedNetwork.SetActive(true);
            }
            else if (Advertisement.IsReady(placementId))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(placementId, options);
            }
            else
            {
                questionPanel.SetActive(true);
                notReadyAds.SetActive(true);
            }
        }
        else if (whichOnePurchase == 5)
        {
            watchAdConfirm_Treasure.SetActive(false);

            // 광고 보기 -> 보물상자 열기
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                questionPanel.SetActive(true);
                disconnetedNetwork.SetActive(true);
            }
            else if (Advertisement.IsReady(placementId) || lobbyManager.testMode)
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(placementId, options);
            }
            else
            {
                questionPanel.SetActive(true);
                notReadyAds.SetActive(true);
            }
        }
        else if (whichOnePurchase == 6)
        {
            watchAdConfirm_Charging.SetActive(false);
            
            // 광고 충전 -> 부스터 충전
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                questionPanel.SetActive(true);
                disconnetedNetwork.SetActive(true);
            }
            else if (Advertisement.IsReady(placementId))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(placementId, options);
            }
            else
            {
                questionPanel.SetActive(true);
                notReadyAds.SetActive(true);
            }
        }
    }

    // not buy
    public void CancelButton()
    {
        // Closes every lobby and shop popup in one call, including the tutorial panels owned by
        // LobbyManager. Taps are ignored while the treasure animation plays.
        if (!playAnimation)
        {
            audioSource.PlayOneShot(tapSound);

            if (lobbyManager.tutorial.activeInHierarchy)
            {
                lobbyManager.tutorial.SetActive(false);
            }
            if (lobbyManager.tutorialConfirm.activeInHierarchy)
            {
                lobbyManager.tutorialConfirm.SetActive(false);
            }
            if (lobbyManager.initialize.activeInHierarchy)
            {
                lobbyManager.initialize.SetActive(false);
            }
            if (lobbyManager.getStarHelp.activeInHierarchy)
            {
                lobbyManager.getStarHelp.SetActive(false);
            }
            if (lobbyManager.tutorialHasCompleted.activeInHierarchy)
            {
                lobbyManager.tutorialHasCompleted.SetActive(false);
            }
            if (lobbyManager.selectDifficulty.activeInHierarchy)
            {
                lobbyManager.selectDifficulty.SetActive(false);
            }

            if (buyConfirm.activeInHierarchy)
            {
                buyConfirm.SetActive(false);
            }
            if (buySuccess.activeInHierarchy)
            {
                buySuccess.SetActive(false);
            }
            if (buyFailed.activeInHierarchy)
            {
                buyFailed.SetActive(false);
            }
            if (purchaseConfirm.activeInHierarchy)
            {
                purchaseConfirm.SetActive(false);
            }
            if (exchangeConfirm.activeInHierarchy)
            {
                exchangeConfirm.SetActive(false);
            }
            if (exchangeSuccess.activeInHierarchy)
            {
                exchangeSuccess.SetActive(false);
            }
            if (watchAdConfirm_Booster.activeInHierarchy)
            {
                watchAdConfirm_Booster.SetActive(false);
            }
            if (watchAdConfirm_Charging.activeInHierarchy)
            {
                watchAdConfirm_Charging.SetActive(false);
            }
            if (watchAdConfirm_Treasure.activeInHierarchy)
            {
                watchAdConfirm_Treasure.SetActive(false);
            }
            if (boosterCharged.activeInHierarchy)
            {
                boosterCharged.SetActive(false);
            }
            if (thankPurchase.activeInHierarchy)
            {
                thankPurchase.SetActive(false);
            }
            if (purchaseFailed.activeInHierarchy)
            {
                purchaseFailed.SetActive(false);
            }
            if (noTreasureChest.activeInHierarchy)
            {
                noTreasureChest.SetActive(false);
            }
            if (notReadyAds.activeInHierarchy)
            {
                notReadyAds.SetActive(false);
            }
            if (questionPanel.activeInHierarchy)
            {
                questionPanel.SetActive(false);
            }
        }
    }

    // ruby shop button
    public void RubyShopButton()
    {
        // The four premium panels act as tabs: each button closes the other three and opens its
        // own.
        audioSource.PlayOneShot(tapSound);
        // Sapphire shop, Treasure shop, No ads shop
        // close
        if (treasureShop.activeInHierarchy)
        {
            treasureShop.SetActive(false);
        }
        if (sapphireShop.activeInHierarchy)
        {
            sapphireShop.SetActive(false);
        }
        if (noAdsShop.activeInHierarchy)
        {
            noAdsShop.SetActive(false);
        }

        // ruby shop
        if (!rubyShop.activeInHierarchy)
        {
            rubyShop.SetActive(true);
        }
    }

    // sapphire shop button
    public void SapphireShopButton()
    {
        audioSource.PlayOneShot(tapSound);
        // Preselects exchange mode so a later confirm in this tab performs an exchange.
        // ExchangeButton sets the same mode again.
        whichOnePurchase = 3;

        // Ruby shop, Treasure shop, No ads shop
        // close
        if (rubyShop.activeInHierarchy)
        {
            rubyShop.SetActive(false);
        }
        if (noAdsShop.activeInHierarchy)
        {
            noAdsShop.SetActive(false);
        }
        if (treasureShop.activeInHierarchy)
        {
            treasureShop.SetActive(false);
        }

        // sapphire shop
        if (!sapphireShop.activeInHierarchy)
        {
            sapphireShop.SetActive(true);
        }
    }

    // treasure shop button
    public void TreasureButton()
    {
        audioSource.PlayOneShot(tapSound);
        
        // Ruby shop, Sapphire shop, No ads shop
        // close
        if (rubyShop.activeInHierarchy)
        {
            rubyShop.SetActive(false);
        }
        if (sapphireShop.activeInHierarchy)
        {
            sapphireShop.SetActive(false);
        }
        if (noAdsShop.activeInHierarchy)
        {
            noAdsShop.SetActive(false);
        }
        
        // treasure shop
        if (!treasureShop.activeInHierarchy)
        {
            treasureShop.SetActive(true);
        }
    }

    // no ads button
    public void NoAdsButton()
    {
        audioSource.PlayOneShot(tapSound);
        // Sets mode 4, the same value DoublerBoostPurchase uses.
        whichOnePurchase = 4;

        // Ruby shop, Sapphire shop, Treasure shop
        // close
        if (rubyShop.activeInHierarchy)
        {
            rubyShop.SetActive(false);
        }
        if (sapphireShop.activeInHierarchy)
        {
            sapphireShop.SetActive(false);
        }
        if (treasureShop.activeInHierarchy)
        {
            treasureShop.SetActive(false);
        }

        // no ads shop
        if (!noAdsShop.activeInHierarchy)
        {
            noAdsShop.SetActive(true);
        }
    }

    // exchange + button
    public void ExchangePlusButton()
    {
        // Allows the count to grow only while the balance covers one more step. With 35 rubies, 35
        // / 10 = 3, so the value can reach 3 but not 4.
        if ((dataController.playerData.rubyAmount / 10) > exchangeValue)
        {
            audioSource.PlayOneShot(plusSound);
            exchangeValue++;
            exchangeNumber.text = exchangeValue.ToString();
        }
    }

    // exchange - button
    public void ExchangeMinusButton()
    {
        // Keeps the exchange count at 1 or more.
        if (exchangeValue > 1)
        {
            audioSource.PlayOneShot(minusSound);
            exchangeValue--;
            exchangeNumber.text = exchangeValue.ToString();
        }
    }

    // exchange button
    public void ExchangeButton()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            questionPanel.SetActive(true);
            disconnetedNetwork.SetActive(true);
        }
        else
        {
            // Checks the balance held by LobbyManager. If 10 rubies per sapphire are not
            // affordable, the shared buy-failed popup opens.
            if (lobbyManager.rubyAmount >= exchangeValue * 10)
            {
                audioSource.PlayOneShot(tapSound);
                whichOnePurchase = 3;
                questionPanel.SetActive(true);
                exchangeConfirm.SetActive(true);
            }
            else
            {
                audioSource.PlayOneShot(failedSound);
                questionPanel.SetActive(true);
                buyFailed.SetActive(true);
            }
        }
    }

    // upgrade attack, fuel, boost button
    public void UpgradeButton(int type)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            questionPanel.SetActive(true);
            disconnetedNetwork.SetActive(true);
        }
        else
        {
            // The balance comes from player data. The chosen stat is stored in whichOneUpgrade for
            // OkayButton to apply.
            if (dataController.playerData.sapphireAmount >= upgradePrice)
            {
                audioSource.PlayOneShot(tapSound);
                whichOneUpgrade = type;
                whichOnePurchase = 2;
                questionPanel.SetActive(true);
                purchaseConfirm.SetActive(true);
            }
            else
            {
                audioSource.PlayOneShot(failedSound);
                questionPanel.SetActive(true);
                buyFailed.SetActive(true);
            }
        }
    }

    // charge booster - watch ad for booster
    public void DoublerBoostPurchase()
    {
        // Sets booster-ad mode 4 and asks for confirmation. The ad itself starts in OkayButton.
        audioSource.PlayOneShot(tapSound);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            questionPanel.SetActive(true);
            disconnetedNetwork.SetActive(true);
        }
        else
        {
            whichOnePurchase = 4;
            questionPanel.SetActive(true);
            watchAdConfirm_Booster.SetActive(true);
        }
    }

    // charge booster - charging boost
    public void ChargingBoost() 
    {
        // Same as the booster flow, but with mode 6, whose reward raises chargingBoost.
        audioSource.PlayOneShot(tapSound);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            questionPanel.SetActive(true);
            disconnetedNetwork.SetActive(true);
        }
        else
        {
            whichOnePurchase = 6;
            questionPanel.SetActive(true);
            watchAdConfirm_Charging.SetActive(true);
        }
    }

    // charge booster - open treasure chest
    public void OpenTreasureChest() 
    {
        // With no chests left, the no-chest popup opens whatever the network state. Otherwise it
        // asks to watch an ad under mode 5.
        if (lobbyManager.treasureRemains > 0)
        {
            audioSource.PlayOneShot(tapSound);

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                questionPanel.SetActive(true);
                disconnetedNetwork.SetActive(true);
            }
            else
            {
                whichOnePurchase = 5;
                questionPanel.SetActive(true);
                watchAdConfirm_Treasure.SetActive(true);
            }
        }
        else
        {
            questionPanel.SetActive(true);
            noTreasureChest.SetActive(true);
        }
    }

    /// <summary>
    /// Adds purchased rubies, refreshes the display, saves, unlocks the supporter achievement and
    /// shows the thank-you popup. GetSapphire does the same for sapphires.
    /// </summary>
    public void GetRuby(int rubyAmount) 
    {
        lobbyManager.rubyAmount += rubyAmount;
        lobbyManager.GetSetRubySapphire();
        dataController.SaveGame();

        // 나의 후원자 달성 안내
        GameServices.UnlockAchievement("나의 후원자", null);

        questionPanel.SetActive(true);
        thankPurchase.SetActive(true);
    }

    public void GetSapphire(int sapphireAmount) 
    {
        lobbyManager.sapphireAmount += sapphireAmount;
        lobbyManager.GetSetRubySapphire();
        dataController.SaveGame();

        // 나의 후원자 달성 안내
        GameServices.UnlockAchievement("나의 후원자", null);

        questionPanel.SetActive(true);
        thankPurchase.SetActive(true);
    }

    /// <summary>
    /// Saves the no-ads flag, hides the remove-ads button and moves the lobby header up 100 units
    /// at once (zero duration) before hiding the AppLovin ad.
    /// </summary>
    public void RemoveAds() 
    {
        dataController.playerData.removeAd = true;
        dataController.SaveGame();

        // 나의 후원자 달성 안내
        GameServices.UnlockAchievement("나의 후원자", null);

        removeAdsButton.SetActive(false);
        
        questionPanel.SetActive(true);
        thankPurchase.SetActive(true);

        lobbyManager.header.transform.DOMoveY(lobbyManager.header.transform.position.y + 100, 0);
        AppLovin.HideAd();
    }

    /// <summary>
    /// Shows the purchase-failed popup over questionPanel.
    /// </summary>
    public void OnPurchaseFailed() 
    {
        questionPanel.SetActive(true);
        purchaseFailed.SetActive(true);
    }

    /// <summary>
    /// Ad callback. On Finished the reward depends on whichOnePurchase (4 booster, 5 treasure, 6
    /// charging); Skipped and Failed both show the disconnected popup and give nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    if (whichOnePurchase == 4)
                    {
                        // Grants one booster through LobbyManager and shows the charged popup.
                        lobbyManager.SetBoosterRemains(1);
                        boosterCharged.SetActive(true);
                        // 부스터 사용
                        GameServices.UnlockAchievement("부스터 사용", null);
                    }

                    // 광고 보고 보물상자 획득
                    if (whichOnePurchase == 5)
                    {
                        questionPanel.SetActive(true);
                        getTreasure.SetActive(true);
                        playAnimation = true;

                        // 루비 유동적인 갯수 설정
                        int getRubyAmount = Random.Range(treasureAmount.rubyMin, (treasureAmount.rubyMax + 1));

                        // 사파이어 유동적인 갯수 설정
                        int getSapphireAmount = Random.Range(treasureAmount.sapphireMin, (treasureAmount.sapphireMax + 1));

                        // Timeline in seconds: a 0.5 s wait, then the key rises 240 units over 1 s
                        // and is hidden at 1. The chest jumps 200 up (1.5 to 1.8) and bounces back
                        // (1.8 to 2.3), then opens and scatters coins. Positions reset at 4, and
                        // the sapphire count-up runs at 4.7. The Insert times are absolute
                        // positions in the sequence.
                        DOTween.Sequence()
                            .AppendInterval(.5f)
                            .Append(key.transform.DOLocalMoveY(key.transform.localPosition.y + 240, 1)).Insert(.2f, key.transform.DOScale(.5f, .8f))
                            .Insert(.5f, shine.DOFade(1, .5f).SetLoops(2, LoopType.Yoyo))
                            .InsertCallback(1, () => {key.SetActive(false);})
                            .Append(treasureChest.transform.DOLocalMoveY(treasureChest.transform.localPosition.y + 200, .3f))
                            .Append(treasureChest.transform.DOLocalMoveY(treasureChest.transform.localPosition.y - 200, .5f).SetEase(Ease.OutBounce))
                            .AppendCallback(() => {treasureChest.sprite = Resources.Load<Sprite>("UI/treasure");})
                            .AppendCallback(() => 
                            {
                                effectAudioSource.PlayOneShot(treasureSound);

                                // 루비 흩뿌리기
                                for (int i = 0; i < getRubyAmount; i++)
                                {
                                    GameObject rubyImage = Instantiate(ruby, treasureChest.transform.position, ruby.transform.rotation, mainCanvas.transform);
                                    rubyImage.SetActive(true);
                                    posX = Random.Range(Screen.width * .1f, Screen.width * .9f);
                                    posY = Random.Range(250, 400);
                                    dropTime = Random.Range(.8f, 1.3f);
                                    DOTween.Sequence()
                                        .Append(rubyImage.transform.DOMoveY(rubyImage.transform.position.y - posY, dropTime).SetEase(Ease.InBack))
                                        .Join(rubyImage.transform.DOMoveX(posX, dropTime).SetEase(Ease.InQuint))
                                        .Append(rubyImage.transform.DOMove(rubyPos, dropTime))
                                        .AppendCallback(() => {Destroy(rubyImage);})
                                        .Play();
                                }

                                // 사파이어 흩뿌리기
                                if (getSapphireAmount > 0)
                                {
                                    for (int i = 0; i < getSapphireAmount; i++)
                                    {
                                        GameObject sapphireImage = Instantiate(sapphire, treasureChest.transform.position, sapphire.transform.rotation, mainCanvas.transform);
                                        sapphireImage.SetActive(true);
                                        posX = Random.Range(Screen.width * .1f, Screen.width * .9f);
                                        posY = Random.Range(250, 400);
                                        dropTime = Random.Range(.8f, 1.3f);
                                        DOTween.Sequence()
                                            .Append(sapphireImage.transform.DOMoveY(sapphireImage.transform.position.y - posY, dropTime).SetEase(Ease.InBack))
                                            .Join(sapphireImage.transform.DOMoveX(posX, dropTime).SetEase(Ease.InQuint))
                                            .AppendInterval(.5f)
                                            .Append(sapphireImage.transform.DOMove(sapphirePos, dropTime))
                                            .AppendCallback(() => {Destroy(sapphireImage);})
                                            .Play();
                                    }
                                }
                            })
                            .InsertCallback(4, () => 
                            {
                                // Zero-duration tweens undo the key and chest moves so the next
                                // opening starts from the same layout.
                                key.transform.DOScale(1, 0);
                                key.transform.DOLocalMoveY(key.transform.localPosition.y - 240, 0);
                                treasureChest.transform.DOLocalMoveY(treasureChest.transform.localPosition.y + 200, 0);
                                treasureChest.sprite = Resources.Load<Sprite>("UI/treasure_closed2");
                                key.SetActive(true);
                                getTreasure.SetActive(false);
                                questionPanel.SetActive(false);

                                // The counter coroutine receives the old balance as its start and
                                // old plus gain as its target before the balance is raised, so it
                                // counts up from the value on screen.
                                StartCoroutine(UpAmountRuby(lobbyManager.ruby, (lobbyManager.rubyAmount + getRubyAmount), lobbyManager.rubyAmount));
                                lobbyManager.rubyAmount = lobbyManager.rubyAmount + getRubyAmount;
                            })
                            .InsertCallback(4.7f, () => 
                            {
                                if (getSapphireAmount > 0)
                                {
                                    StartCoroutine(UpAmountSapphire(lobbyManager.sapphire, (lobbyManager.sapphireAmount + getSapphireAmount), lobbyManager.sapphireAmount));
                                    lobbyManager.sapphireAmount = lobbyManager.sapphireAmount + getSapphireAmount;
                                }
                                lobbyManager.GetSetRubySapphire();
                                playAnimation = false;
                            })
                            .Play();

                        // Chest counters go down as soon as the sequence starts, not when it ends.
                        // The player-data count drives the remaining-chests label.
                        lobbyManager.treasureRemains--;
                        dataController.playerData.treasureAmount--;
                        lobbyManager.treasureRemainText.text = dataController.playerData.treasureAmount.ToString();
                    }

                    // 광고 보고 충전
                    if (whichOnePurchase == 6)
                    {
                        // Mode 6 adds one charging boost, updates its label and saves.
                        dataController.playerData.chargingBoost++;
                        lobbyManager.chargingBoostRemainText.text = dataController.playerData.chargingBoost.ToString();
                        dataController.SaveGame();
                        boosterCharged.SetActive(true);
                        // 부스터 사용
                        GameServices.UnlockAchievement("부스터 사용", null);
                    }

                    break;
                }
            case ShowResult.Skipped:
                {
                    questionPanel.SetActive(true);
                    disconnetedNetwork.SetActive(true);

                    break;
                }
            case ShowResult.Failed:
                {
                    questionPanel.SetActive(true);
                    disconnetedNetwork.SetActive(true);

                    break;
                }
        }
    }

    /// <summary>
    /// Counts a Text up from startPoint to point over about one second while the scoring clip
    /// loops. DOTween animates the captured startPoint variable, and the loop samples it every 0.1
    /// s, giving roughly ten visible steps. For example, 100 to 125 shows values near 100, 102 and
    /// so on, then ends exactly on 125. If point is not above startPoint, the loop is skipped and
    /// the final value is written at once.
    /// </summary>
    public System.Collections.IEnumerator UpAmountRuby(Text text, int point, int startPoint = 0)
    {
        effectAudioSource.clip = scoringSound;
        effectAudioSource.loop = true;
        effectAudioSource.Play();

        DOTween.To(() => startPoint,
        x => startPoint = x,
        point, 1);

        while (startPoint < point)
        {
            text.text = startPoint.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        text.text = point.ToString();

        effectAudioSource.loop = false;
        effectAudioSource.Stop();
    }

    /// <summary>
    /// Same count-up as UpAmountRuby, used for the sapphire label. Both share effectAudioSource, so
    /// whichever finishes first stops the loop sound.
    /// </summary>
    public System.Collections.IEnumerator UpAmountSapphire(Text text, int point, int startPoint = 0)
    {
        effectAudioSource.clip = scoringSound;
        effectAudioSource.loop = true;
        effectAudioSource.Play();

        DOTween.To(() => startPoint,
        x => startPoint = x,
        point, 1);

        while (startPoint < point)
        {
            text.text = startPoint.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        text.text = point.ToString();
        
        effectAudioSource.loop = false;
        effectAudioSource.Stop();
    }
}
