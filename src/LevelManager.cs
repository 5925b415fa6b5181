/*
 * Runs each level's start, landing and result screen for a flying delivery game, driving most
 * timing through DOTween sequences. PlayerLanding flies the player down to landingPos and calls
 * StageClear from its sequence. StageClear saves progress, awards stars and rubies, and animates
 * the result panel while gameManager.resulting is true. NextLevel then advances the level,
 * optionally through a rewarded ad whose result calls Initialized. Initialized resets the UI,
 * refills crates (and fuel and health after a watched ad), then launches the player. The watchAd
 * flag, starPoint and rewardValue carry state between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Advertisements;

public class LevelManager : MonoBehaviour {
    [Header("Script")]
    public GameManager gameManager;
    public AudioManager audioManager;
    public BonusManager bonusManager;
    public BoastManager boastManager;
    public ScoreManager scoreManager;
    public CrateManager crateManager;

    [Header("별점")]
    public int timeForSP = 0;
    public int hitForSP = 0;
    public int deliveryForSP = 0;

    [Header("UI")]
    public GameObject topBar;
    public GameObject resultCanvas;
    public GameObject resultPanel;
    public GameObject normalButton;
    public GameObject finishButton;
    public GameObject rubyLight;
    public GameObject rubyLight_2;
    public GameObject trophy;
    public GameObject fuelUI;
    public GameObject healthUI;
    public GameObject reward;
    public GameObject[] star;
    public Text gameTime;
    public Text score;
    public Text getRuby;
    public Text delivery;
    public Text rewardText;
    public Image[] crate;
    public Slider fuelSlider;
    public Slider healthSlider;

    [Header("Audio")]
    public AudioSource effectAudioSource;
    public AudioClip perpectDelivery;
    public AudioClip scoringSound;
    public AudioClip rubySound;

    [Header("Particle")]
    public GameObject confettiCannon1;
    public GameObject confettiCannon2;
    public GameObject confettiRain;

    /// <summary>
    /// Target of PlayerLanding: it eases toward landingPos.z and descends to landingPos.y.
    /// </summary>
    [HideInInspector] public Vector3 landingPos;

    private GameObject player;
    private GameObject playerModel;
    private BoxCollider playerCollider;
    private Propeller propeller;
    private PlayerControl playerControl;
    private PlayerHealth playerHealth;
    private ParticleSystem[] playerParticle;

    /// <summary>
    /// Scale the player grows to while climbing in PlayerLanding, then shrinks to playerDownScale
    /// on touchdown; take-off later tweens it to 4.
    /// </summary>
    private Vector3 playerUpScale = new Vector3(7f, 7f, 7f);
    private Vector3 playerDownScale = new Vector3(3f, 3f, 3f);
    private Vector3 landingRot = new Vector3(-16.7f, 0, 0f);

    /// <summary>
    /// Yaw and roll of the landing wobble, chosen in PlayerLanding from which side of x = 0 the
    /// player is on.
    /// </summary>
    private float landingRotY = 0;
    private float landingRotZ = 0;

    private int playTime;
    /// <summary>
    /// Stars earned in the last StageClear; Initialized reads it to hide exactly those stars before
    /// zeroing it.
    /// </summary>
    private int starPoint = 0;
    private int rewardValue;

    /// <summary>
    /// True only while the next level starts after a fully watched rewarded ad; it gates the fuel
    /// and health refill in Initialized.
    /// </summary>
    private bool watchAd = false;

    [Header("Ad")]
    public string placementId = "rewardedVideo";
    public const string gameID = "YOUR_UNITY_ADS_GAME_ID";

    private void Start() {
        // Requires objects tagged Player and PlayerModel to exist when Start runs. Particle
        // indices 0 to 3 are used later, so the player needs at least four child particle systems
        // in hierarchy order.
        player = GameObject.FindWithTag("Player");
        playerModel = GameObject.FindWithTag("PlayerModel");
        propeller = player.GetComponentInChildren<Propeller>();
        playerControl = player.GetComponent<PlayerControl>();
        playerHealth = player.GetComponent<PlayerHealth>();
        playerParticle = player.GetComponentsInChildren<ParticleSystem>();
        playerCollider = player.GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Resets the level state and HUD, then builds one sequence: refills first, then take-off. The
    /// trailing assignments after sq.Play run immediately, before the animation ends.
    /// </summary>
    public void Initialized() {
        // Only the stars shown by the previous StageClear are scaled back to zero, so this must
        // run before starPoint is reset.
        for (int i = 0; i < starPoint; i++) {
            star[i].transform.DOScale(0, 0);
        }
        starPoint = 0;
        gameManager.levelTimer = 0f;
        gameManager.RubyGettingUI();
        gameManager.deliverySuccess = 0;
        trophy.transform.DOScale(0, 0);
        rubyLight.transform.DOKill();
        rubyLight_2.transform.DOKill();
        score.text = "0";
        gameTime.text = "00 : 00";
        getRuby.text = "0";
        delivery.text = "0";
        rewardValue = 0;
        reward.transform.DOScale(0, 0);
        topBar.SetActive(true);
        resultPanel.transform.DOScale(0, 0);
        resultCanvas.SetActive(false);
        // levelNum is 1-based, so level 1 plays m_inGameBGMClip[0].
        audioManager.m_BGMAudio.clip = audioManager.m_inGameBGMClip[gameManager.levelNum - 1];
        audioManager.m_BGMAudio.Play();
        crateManager.ableToUse = true;
        gameManager.finishGame = false;
        gameManager.m_1Base = false;
        gameManager.m_2Base = false;
        gameManager.m_3Base = false;
        gameManager.m_4Base = false;
        gameManager.m_5Base = false;

        // refillSeq (crate refill and ad rewards) is prepended and takeOffSeq appended, so the
        // player launches only after every refill has played.
        Sequence sq = DOTween.Sequence();
        // refillSeq starts empty; each step below is added only when needed.
        Sequence refillSeq = DOTween.Sequence().OnStart(() => {
            System.GC.Collect();
        });

        // Crates are refilled from index 4 down to 0, one after another. A slot counts as used
        // when its sprite name differs from "Crate". The sound callback takes no time, so the
        // joined elastic pop starts with it. Each refill lasts about 0.5 s: a 0.4 s pop to 1.25
        // and a 0.1 s settle.
        if (crate[4].sprite.name != "Crate") {
            refillSeq.AppendCallback(() => {
                crate[4].sprite = Resources.Load<Sprite>("UI/Crate");
            }).AppendCallback(() => {
                effectAudioSource.PlayOneShot(audioManager.m_ChargingCrateClip);
            }).Join(crate[4].transform.DOScale(1.25f, 0.4f).SetEase(Ease.OutElastic))
            .Append(crate[4].transform.DOScale(1f, 0.1f).SetEase(Ease.OutCubic));
        }
        if (crate[3].sprite.name != "Crate") {
            refillSeq.AppendCallback(() => {
                crate[3].sprite = Resources.Load<Sprite>("UI/Crate");
            }).AppendCallback(() => {
                effectAudioSource.PlayOneShot(audioManager.m_ChargingCrateClip);
            }).Join(crate[3].transform.DOScale(1.25f, 0.4f).SetEase(Ease.OutElastic))
            .Append(crate[3].transform.DOScale(1f, 0.1f).SetEase(Ease.OutCubic));
        }
        if (crate[2].sprite.name != "Crate") {
            refillSeq.AppendCallback(() => {
                crate[2].sprite = Resources.Load<Sprite>("UI/Crate");
            }).AppendCallback(() => {
                effectAudioSource.PlayOneShot(audioManager.m_ChargingCrateClip);
            }).Join(crate[2].transform.DOScale(1.25f, 0.4f).SetEase(Ease.OutElastic))
            .Append(crate[2].transform.DOScale(1f, 0.1f).SetEase(Ease.OutCubic));
        }
        if (crate[1].sprite.name != "Crate") {
            refillSeq.AppendCallback(() => {
                crate[1].sprite = Resources.Load<Sprite>("UI/Crate");
            }).AppendCallback(() => {
                effectAudioSource.PlayOneShot(audioManager.m_ChargingCrateClip);
            }).Join(crate[1].transform.DOScale(1.25f, 0.4f).SetEase(Ease.OutElastic))
            .Append(crate[1].transform.DOScale(1f, 0.1f).SetEase(Ease.OutCubic));
        }
        if (crate[0].sprite.name != "Crate") {
            refillSeq.AppendCallback(() => {
                crate[0].sprite = Resources.Load<Sprite>("UI/Crate");
            }).AppendCallback(() => {
                effectAudioSource.PlayOneShot(audioManager.m_ChargingCrateClip);
            }).Join(crate[0].transform.DOScale(1.25f, 0.4f).SetEase(Ease.OutElastic))
            .Append(crate[0].transform.DOScale(1f, 0.1f).SetEase(Ease.OutCubic));
        }

        // Fuel and health are topped up only after an ad reached Finished. HandleShowResult clears
        // watchAd on Skipped or Failed, and a full slider adds no step.
        if (watchAd) {
            if (fuelSlider.value < fuelSlider.maxValue) {
                refillSeq.AppendCallback(() => {
                    effectAudioSource.PlayOneShot(audioManager.m_FuelGettingClip);
                }).Join(fuelSlider.DOValue(fuelSlider.maxValue, 1f))
                .Join(fuelUI.transform.DOScale(1.25f, 0.8f).SetEase(Ease.OutElastic))
                .Append(fuelUI.transform.DOScale(1f, 0.2f).SetEase(Ease.OutCubic));
            }

            if (healthSlider.value < healthSlider.maxValue) {
                // m_CurrentHealth is set to max at the start of the step, while the slider only
                // animates toward it over 1 s.
                refillSeq.AppendCallback(() => {
                    playerParticle[1].Stop();
                    playerParticle[2].Stop();
                    playerParticle[3].Play();
                    effectAudioSource.PlayOneShot(audioManager.m_RepairGettingClip);
                    playerHealth.m_CurrentHealth = healthSlider.maxValue;
                }).Join(healthSlider.DOValue(healthSlider.maxValue, 1f))
                .Join(healthUI.transform.DOScale(1.25f, 0.8f).SetEase(Ease.OutElastic))
                .Append(healthUI.transform.DOScale(1f, 0.2f).SetEase(Ease.OutCubic))
                .AppendCallback(() => {
                    // Resets the engine pitch to 1 once repaired.
                    if (audioManager.m_EngineSoundPitch != 1) {
                        audioManager.m_EngineSoundPitch = 1;
                    }
                });
            }
        }
        // OnStart begins scoring and the boast system as the launch begins. Speed ramps to
        // playerMaxSpeed over 4 s. Both audio sources fade back to full, undoing the 0.2 fade from
        // PlayerLanding. From 2 s the player scales to 4 and rises to y = 5. Control and obstacle
        // spawning switch on only after an extra 1 s at the end.
        Sequence takeOffSeq = DOTween.Sequence().OnStart(() => {
            gameManager.upScoring = true;
            StartCoroutine(scoreManager.Scoring());
            boastManager.BoastInit();
        }).Append(DOTween.To(() => playerControl.currentSpeed, x => playerControl.currentSpeed = x
            , playerControl.playerMaxSpeed, 4f))
            .Join(audioManager.m_BGMAudio.DOFade(1f, 2f))
            .Join(audioManager.m_PlayerAudio.DOFade(1f, 2f))
            .Join(playerModel.transform.DORotate(Vector3.zero, 1f))
            .Insert(2f, player.transform.DOScale(4f, 2f)).Insert(2f, player.transform.DOMoveY(5f, 2f))
            .AppendInterval(1f)
            .OnComplete(() => {
                playerControl.activeControl = true;
                gameManager.obstacleSpawn = true;
            });

        // Prepending an empty refillSeq adds no delay when nothing needs refilling.
        sq.Prepend(refillSeq);
        sq.Append(takeOffSeq);
        sq.Play();
        // These run at once, not after the sequence. They reverse the layer and trigger switch
        // made in PlayerLanding, so the player collides again while still under tween control.
        crateManager.Initialize();
        player.layer = 11;
        playerCollider.isTrigger = false;
        propeller.enabled = true;
    }


    /// <summary>
    /// While the result sequence is running (resulting is true), a call only fast-forwards every
    /// tween. That fires the result OnComplete, which clears resulting, so the next call actually
    /// advances. ad chooses whether the level starts through a rewarded video.
    /// </summary>
    public void NextLevel(bool ad) {
        if (gameManager.resulting) {
            DOTween.CompleteAll();
        } else if (!gameManager.resulting) {
            watchAd = ad;
            gameManager.levelNum++;
            gameManager.LevelCheck(gameManager.levelNum);
            // Reinitialises the bonus system only when its enableState is 3.
            if (bonusManager.enableState == 3) {
                bonusManager.Initialize();
            }
            if (!watchAd) {
                Initialized();
            } else {
                // Initialized runs only from HandleShowResult in this path, so the level does not
                // start until the ad ends.
                if (Advertisement.IsReady(placementId)) {
                    ShowAd();
                } else {
                    StartCoroutine(InitAd());
                }
            }
        }
    }

    /// <summary>
    /// Called from the landing sequence. It sets resulting and finishGame to lock out NextLevel and
    /// in-game actions until its own sequence completes.
    /// </summary>
    public void StageClear() {
        switch (gameManager.levelNum) {
            case 1:
                EasyMobile.GameServices.UnlockAchievement("Level 1 Complete");
                break;
            case 2:
                EasyMobile.GameServices.UnlockAchievement("Level 2 Complete");
                break;
            case 3:
                EasyMobile.GameServices.UnlockAchievement("Level 3 Complete");
                break;
            case 4:
                EasyMobile.GameServices.UnlockAchievement("Level 4 Complete");
                break;
            case 5:
                EasyMobile.GameServices.UnlockAchievement("Level 5 Complete");
                break;
        }

        gameManager.SaveDistance();
        // The rubies caught this level are kept; the delivery reward below adds its own.
        gameManager.SaveRubyAmount();
        gameManager.resulting = true;
        gameManager.finishGame = true;
        crateManager.ableToUse = false;
        propeller.enabled = false;

        // Truncates the timer to whole seconds. The two blocks below format it as "MM : SS" with
        // zero padding. For example, 125 s gives 125 / 60 = 2 and 125 % 60 = 5, so "02 : 05".
        playTime = (int)gameManager.levelTimer;

        StringBuilder strBuilder = new StringBuilder();

        if (Mathf.Round(playTime / 60) < 10) {
            strBuilder.Append("0" + Mathf.Round(playTime / 60) + " : ");
        } else if (Mathf.Round(playTime / 60) >= 10) {
            strBuilder.Append(Mathf.Round(playTime / 60) + " : ");
        }
        if (playTime % 60 < 10) {
            strBuilder.Append("0" + playTime % 60);
        } else if (playTime % 60 >= 10) {
            strBuilder.Append(playTime % 60);
        }

        int scoreValue = scoreManager.score;
        audioManager.m_UIAudio.PlayOneShot(audioManager.m_MissionCompletedClip);
        topBar.SetActive(false);
        resultCanvas.SetActive(true);
        resultPanel.transform.DOScale(1f, 2f).SetEase(Ease.OutBounce);

        // The last level replaces the normal button with the finish button.
        if (gameManager.levelNum == 5) {
            normalButton.SetActive(false);
            finishButton.SetActive(true);
        }
        Sequence sq = DOTween.Sequence()
            .Append(gameTime.DOText(strBuilder.ToString(), 0.3f))
            .InsertCallback(1f, () => StartCoroutine(UpScoring(score, scoreValue)))
            .AppendInterval(2f);

        // getRuby counts up to the rubies picked up during the level, which are already in
        // rubyNum.
        if (gameManager.rubyNum > 0) {
            sq.AppendCallback(() => {
                StartCoroutine(UpScoring(getRuby, gameManager.rubyNum));
            }).AppendInterval(1f);
        }

        // Incremental loops keep adding the same rotation each cycle, so the lights spin until
        // Initialized kills these tweens.
        rubyLight.transform.DORotate(new Vector3(0, 0, 180), 10f).SetLoops(-1, LoopType.Incremental);
        rubyLight_2.transform.DORotate(new Vector3(0, 0, -360), 8f).SetLoops(-1, LoopType.Incremental);

        if (gameManager.deliverySuccess > 0) {
            sq.Append(delivery.DOText(gameManager.deliverySuccess.ToString(), 0.5f)).AppendCallback(() => {
                // Each delivery is worth 2 rubies, so 3 deliveries give 6. The reward is added to
                // rubyNum and saved inside the callback, when the sequence reaches it.
                rewardValue = gameManager.deliverySuccess * 2;
                StartCoroutine(UpScoring(rewardText, rewardValue));
                reward.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
                gameManager.rubyNum += rewardValue;
                gameManager.SaveRubyAmount();
                gameManager.RubyGettingUI();
            });

            // All 5 deliveries add a trophy and 5 more rubies. For example, rewardValue goes 10 to
            // 15, and rewardText counts from 10 to 15.
            if (gameManager.deliverySuccess == 5) {
                EasyMobile.GameServices.UnlockAchievement("완벽한 배달");
                sq.Append(trophy.transform.DOScale(1f, 1f).SetEase(Ease.OutBounce)).AppendCallback(() => {
                    effectAudioSource.PlayOneShot(perpectDelivery);
                    gameManager.rubyNum += 5;
                    rewardValue += 5;
                    StartCoroutine(UpScoring(rewardText, rewardValue, rewardValue - 5));
                    gameManager.SaveRubyAmount();
                    gameManager.RubyGettingUI();
                });
            }
        }

        if (gameManager.deliverySuccess > 0) {
            // After 1.5 s the reward moves onto the ruby total. rubyNum already includes
            // rewardValue here, so getRuby counts from rubyNum minus rewardValue up to rubyNum
            // while rewardText counts down to 0.
            sq.AppendInterval(1.5f).AppendCallback(() => {
                StartCoroutine(UpScoring(getRuby, gameManager.rubyNum, gameManager.rubyNum - rewardValue));
                StartCoroutine(DownScoring(rewardText, rewardValue));
            }).AppendInterval(1f).AppendCallback(() => {
                reward.transform.DOScale(0, 0.5f);
            });
        }

        // Each of the three conditions adds one star, so starPoint ranges from 0 to 3. For
        // example, with timeForSP 90, a 95 s run earns no time star.
        if (playTime < timeForSP) {
            starPoint++;
        }
        if (gameManager.hitPoint <= hitForSP) {
            starPoint++;
        }
        if (gameManager.deliverySuccess >= deliveryForSP) {
            starPoint++;
        }

        // Only a result better than the saved entry overwrites it, and test mode never saves;
        // levelNum is 1-based, hence the minus one.
        if (starPoint > gameManager.dataController.playerData.levelStar[gameManager.levelNum - 1] && !gameManager.testMode) {
            gameManager.dataController.playerData.levelStar[gameManager.levelNum - 1] = starPoint;
            gameManager.dataController.SaveGame();
        }


        // Each earned star jumps instantly to scale 4, then settles to 1 over 1.5 s, one after
        // another.
        for (int i = 0; i < starPoint; i++) {
            sq.Append(star[i].transform.DOScale(4, 0));
            sq.Append(star[i].transform.DOScale(1f, 1.5f).SetEase(Ease.InQuart));
        }

        // Clearing resulting here is what lets NextLevel advance normally.
        sq.OnComplete(() => {
            gameManager.resulting = false;
            gameManager.beforePosition = gameManager.playerPosition;
        });
        sq.Play();

        // These achievements unlock as soon as StageClear runs, not when the star animation
        // finishes.
        if (gameManager.hitPoint == 0) {
            EasyMobile.GameServices.UnlockAchievement("흠집없는 비행");
        }
        if (starPoint == 3) {
            EasyMobile.GameServices.UnlockAchievement("완벽한 비행");
        }
    }

    /// <summary>
    /// Starts the landing. Layer 12 and a trigger collider replace the flight settings until
    /// Initialized restores them. Killing the player and model tweens stops earlier movement from
    /// fighting the landing tweens.
    /// </summary>
    public void PlayerLanding() {
        player.layer = 12;
        playerCollider.isTrigger = true;
        playerControl.activeControl = false;

        player.transform.DOKill();
        playerModel.SetActive(true);
        playerModel.transform.DOKill();
        boastManager.boastEnable = false;
        playerParticle[0].Stop();

        // The wobble mirrors the side: right of centre yaws -15 and rolls 20, left yaws 15 and
        // rolls -20, and exactly 0 gives no wobble.
        if (player.transform.position.x > 0f) {
            landingRotY = -15f;
            landingRotZ = 20f;
        } else if (player.transform.position.x < 0f) {
            landingRotY = 15f;
            landingRotZ = -20f;
        } else if (player.transform.position.x == 0f) {
            landingRotY = 0f;
            landingRotZ = 0f;
        }

        float landingRotX = 0f;

        // Below y = 10 the model also pitches by -40 during the wobble.
        if (player.transform.position.y < 10f) {
            landingRotX = -40f;
        } else {
            landingRotX = 0f;
        }

        // The Z move in OnStart is a separate 13 s tween, so it keeps running across both phases.
        // The first phase climbs to y = 20 and scales up while raising engine pitch by 0.2. From
        // 0.2 s it centres x and plays the wobble out and back through the Yoyo loop. The appended
        // phase descends to landingPos.y, scales down and restores the pitch.
        Sequence sq = DOTween.Sequence().OnStart(() => {
            playerModel.transform.DORotate(Vector3.zero, 0.5f);
            player.transform.DORotate(Vector3.zero, 0.5f);
            player.transform.DOMoveZ(landingPos.z, 13f).SetEase(Ease.OutQuad);
        }).Append(player.transform.DOMoveY(20f, 2f)).SetEase(Ease.InQuad)
                .Join(player.transform.DOScale(playerUpScale, 2f)).SetEase(Ease.InQuad)
                .Join(audioManager.m_PlayerAudio.DOPitch(audioManager.m_EngineSoundPitch + 0.2f, 1f))
            .Insert(0.2f, player.transform.DOMoveX(0f, 2f)).SetEase(Ease.InQuad)
            .Insert(0.2f, playerModel.transform.DORotate(new Vector3(landingRotX, landingRotY, landingRotZ), 1.8f,
            RotateMode.Fast).SetLoops(2, LoopType.Yoyo))
            .Append(player.transform.DOMoveY(landingPos.y, 3f))
                .Join(player.transform.DOScale(playerDownScale, 2f))
                .Join(audioManager.m_PlayerAudio.DOPitch(audioManager.m_EngineSoundPitch, 1f))
                .Insert(0, playerModel.transform.DORotate(Vector3.zero, 0.5f));

        // On the final level, two confetti cannons spawn 5 units left and right of the player and
        // 35 ahead in z, and the scene's confetti rain plays.
        if (gameManager.levelNum == 5) {
            sq.AppendCallback(() => {
                GameObject fireworkCannon = Instantiate(confettiCannon1);
                GameObject fireworkTheater = Instantiate(confettiCannon2);
                fireworkCannon.transform.DOMove
                    (new Vector3(player.transform.position.x - 5, player.transform.position.y,
                    player.transform.position.z + 35), 0);
                fireworkTheater.transform.DOMove
                    (new Vector3(player.transform.position.x + 5, player.transform.position.y,
                    player.transform.position.z + 35), 0);
                fireworkCannon.GetComponent<ParticleSystem>().Play();
                fireworkTheater.GetComponent<ParticleSystem>().Play();
                confettiRain.GetComponent<ParticleSystem>().Play();
            });
        }

        // StageClear runs only once touchdown is done. The model then tilts to landingRot, both
        // audio sources drop to 0.2 volume, and the speed is zeroed last.
        sq.AppendCallback(() => {
            StageClear();
        }).Append(playerModel.transform.DORotate(landingRot, 1f))
            .Join(audioManager.m_BGMAudio.DOFade(0.2f, 1f))
            .Join(audioManager.m_PlayerAudio.DOFade(0.2f, 1f))
            .AppendCallback(() => {
                if (playerControl.currentSpeed != 0) {
                    playerControl.currentSpeed = 0;
                }
            });
        sq.Play();
    }

    private void ShowAd() {
        ShowOptions op = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(placementId, op);
    }

    /// <summary>
    /// Every result starts the level. Only Finished keeps watchAd true, so only a fully watched ad
    /// refills fuel and health.
    /// </summary>
    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Initialized();
                break;
            case ShowResult.Skipped:
                watchAd = false;
                Initialized();
                break;
            case ShowResult.Failed:
                watchAd = false;
                Initialized();
                break;
        }
    }

    /// <summary>
    /// Re-calls Initialize once per second until the placement is ready, then shows the ad. With no
    /// fill it keeps waiting.
    /// </summary>
    IEnumerator InitAd() {
        while (!Advertisement.IsReady(placementId)) {
            Advertisement.Initialize(gameID, gameManager.testAdMode);
            yield return new WaitForSeconds(1f);
        }
        ShowAd();
    }

    /// <summary>
    /// A 1 s tween raises the captured startPoint toward point. The loop samples it every 0.1 s,
    /// then snaps the text to the exact value. If point is not above startPoint, only the final
    /// value is shown. Both coroutines share effectAudioSource, so overlapping runs swap its
    /// looping clip and the first to finish stops the sound.
    /// </summary>
    public IEnumerator UpScoring(Text text, int point, int startPoint = 0) {
        effectAudioSource.clip = scoringSound;
        effectAudioSource.loop = true;
        effectAudioSource.Play();
        DOTween.To(() => startPoint, x => startPoint = x, point, 1);
        while (startPoint < point) {
            text.text = startPoint.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        text.text = point.ToString();
        effectAudioSource.loop = false;
        effectAudioSource.Stop();
    }
    /// <summary>
    /// Mirrors UpScoring, tweening point down to 0 over 1 s with the ruby sound, and ending on "0".
    /// </summary>
    public IEnumerator DownScoring(Text text, int point) {
        effectAudioSource.clip = rubySound;
        effectAudioSource.loop = true;
        effectAudioSource.Play();
        DOTween.To(() => point, (x) => point = x, 0, 1);
        while (0 < point) {
            text.text = point.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        text.text = "0";
        effectAudioSource.loop = false;
        effectAudioSource.Stop();
    }
}
