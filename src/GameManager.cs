/*
 * Runs one round of the flight game: it spawns the player, loads saved progress, runs the start
 * countdown, tracks distance, and handles pause, death, revive, restart and the return to the
 * lobby. Awake creates the player and copies save data into fields, and Start finds that spawned
 * player by tag and starts WaitForStart, LevelTimer and SlowUpdate. The last two loop until isDead
 * is set, and Continue starts them again after a revive. SlowUpdate turns the player's z position
 * into progress, which gates destinations, the boss and the finish. Dead, PlayerExplosionEffect
 * and StopGame end a life and save rubies and scores; Restart, GoToLobby and application quit call
 * SaveInfo, and ShowAd counts down a stored counter before showing an interstitial.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.Advertisements;
using ChartboostSDK;
using EasyMobile;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Passed to Advertisement.Initialize in Start, together with testAdMode as its test flag.
    /// </summary>
    public const string gameID = "YOUR_UNITY_ADS_GAME_ID";

    //===============================스위치=============================
    public bool testMode;
    /// <summary>
    /// When testMode is false, Start hides the AppLovin ad as the scene begins.
    /// </summary>
    public bool testAdMode;
    //=============================================================================
    
    public int levelNum = 1;

    [Header("Player")]
    public GameObject player;
    public Transform playerSpawnPoint;
    public GameObject[] pilotModel;
    public AudioClip expolsionSound;
    public AudioClip deadSound;
    public bool isDead;

    [Header("Progress")]
    public bool difficultyHard;
    /// <summary>
    /// Length in seconds of the start countdown in WaitForStart, and of the climb to height 5;
    /// values below 3 make the countdown's last wait end at once.
    /// </summary>
    public float waitControlTime;
    /// <summary>
    /// Progress since beforePosition, in z divided by 100: destinations come at 8, 18, 28, 38 and
    /// 48, the boss at bossManager.bossSpawnPoint, and the finish at 100.
    /// </summary>
    public float progressPosition;

    /// <summary>
    /// Whole seconds of play counted by LevelTimer.
    /// </summary>
    public float levelTimer;
    public ObstacleSpawning obstacleSpawning;

    [HideInInspector] public bool obstacleSpawn = true;
    [HideInInspector] public bool upScoring = true;

    /// <summary>
    /// Raised by one at the first, third and fifth destination, then set to 5 or 6 at the finish
    /// depending on levelNum.
    /// </summary>
    public float amountOfRock = 4f;
    public float amountOfTornado = 1f;
    /// <summary>
    /// Set to 0.4 when level 1 reaches the boss, to 0.15 by LevelCheck, and to 0 at the finish.
    /// </summary>
    public float tornadoSpawnChance = 0.1f;

    [Header("AD")] public string unityAdsPlacementId = "video";
    /// <summary>
    /// Number of ShowAd calls between interstitials; Start reloads it into the stored counter once
    /// that counter reaches 0 or below.
    /// </summary>
    public int adCount = 2;

    [Header("Script")]
    public AudioManager audioManager;
    public BonusManager bonusManager;
    public BoastManager boastManager;
    public BossManager bossManager;
    public CrateManager crateManager;
    public FuelGaugeManager fuelGaugeManager;
    public LevelManager levelManager;
    public ScoreManager scoreManager;
    public WeatherManager weatherManager;
    public TutorialManager tutorialManager;

    [Header("UI")]
    public Canvas canvas;
    public GameObject[] startImage;
    public Slider healthSlider;
    public Slider fuelSlider;
    public Slider progressBar;
    public GameObject quit;
    public GameObject mainCanvas;
    public GameObject staticCanvas;
    public GameObject deadCanvas;
    public GameObject optionPanel;
    public GameObject pauseButton;
    public GameObject pauseButtoninTutorial;
    public GameObject acceptQuitButton;
    public GameObject tutorialSkipConfirm;
    public GameObject warning;
    public GameObject rubyBoost;
    public GameObject chargingBoost;
    public Text rubyText;
    public Toggle vibrationToggle;
    public AudioClip tapSound;
    public AudioClip puaseSound;
    public AudioClip playSound;

    [Header("Result UI")]
    public Text score;
    public Text flightDist;
    public Text ruby;

    //Game Manage
    [HideInInspector] public bool rockSpawnTrig;
    /// <summary>
    /// With rockSpawnTrig, these flags switch obstacle and map types on and off: Start sets the sea
    /// set unless the tutorial runs, and LevelCheck swaps the sets level by level.
    /// </summary>
    [HideInInspector] public bool seagullSpawnTrig;
    [HideInInspector] public bool oceanSpawnTrig;
    [HideInInspector] public bool mapSpawnTrig;
    [HideInInspector] public bool seaStackSpawnTrig;
    [HideInInspector] public bool tornadoSpawnTrig;
    [HideInInspector] public bool seaTornadoSpawn;
    [HideInInspector] public bool sandTornadoSpawn;
    [HideInInspector] public bool fireTornadoSpawn;

    [HideInInspector] public bool grassSpawnTrig;
    [HideInInspector] public bool eagleSpawnTrig;
    [HideInInspector] public bool mountainSpawnTrig;
    [HideInInspector] public bool darkRockSpawnTrig;
    [HideInInspector] public bool desertSpawnTrig;
    [HideInInspector] public bool redRockSpawnTrig;
    [HideInInspector] public bool sphinxPhyramidSpawnTrig;
    [HideInInspector] public bool deadTreeSpawnTrig;
    [HideInInspector] public bool glacierSpawnTrig;
    [HideInInspector] public bool hotAirballoonSpawnTrig;
    [HideInInspector] public bool fireballSpawnTrig;

    [HideInInspector] public bool reachedBoss;

    [HideInInspector] public bool startGame;
    [HideInInspector] public bool finishGame;
    [HideInInspector] public bool resulting;

    /// <summary>
    /// One-shot flags so each of the five destinations spawns only once, even though SlowUpdate
    /// checks the thresholds every 0.2 seconds.
    /// </summary>
    [HideInInspector] public bool m_1Base = false;
    [HideInInspector] public bool m_2Base = false;
    [HideInInspector] public bool m_3Base = false;
    [HideInInspector] public bool m_4Base = false;
    [HideInInspector] public bool m_5Base = false;

    //Active Manage
    [HideInInspector] public bool tutorialComplete;
    [HideInInspector] public bool tutorialOn;
    [HideInInspector] public bool isVibration;
    [HideInInspector] public bool doublerBoostOn;
    [HideInInspector] public bool removeAd;
    /// <summary>
    /// Tells Pause whether the next tap pauses or resumes.
    /// </summary>
    private bool pauseSwitch;
    /// <summary>
    /// Guards so each distance achievement is unlocked once per round.
    /// </summary>
    private bool flight1000km;
    private bool flight2000km;

    //Save
    private int adPlayCount;
    /// <summary>
    /// Read once in Start; 0 makes ShowAd use the Chartboost interstitial, anything else Unity Ads,
    /// and each shown turn writes the other value for the next scene.
    /// </summary>
    private int adSwitch;
    /// <summary>
    /// Distance shown and reported, in km: five per whole progress unit.
    /// </summary>
    [HideInInspector] public int progressMeter;
    private int rubyAmount;
    [HideInInspector] public int rubyNum;
    /// <summary>
    /// Part of rubyNum already added to rubyAmount, so SaveRubyAmount adds only what is new.
    /// </summary>
    private int savedRubyNum;
    [HideInInspector] public int deliverySuccess;
    [HideInInspector] public int hitPoint;
    [HideInInspector] public int tutorialTriggerNum;

    //Load
    [HideInInspector] public int deliveryNum;
    [HideInInspector] public int flightDistNum;
    [HideInInspector] public int deadTimeNum;
    [HideInInspector] public int healthNum;
    [HideInInspector] public int fuelTankNum;
    [HideInInspector] public int boostSpeedNum;
    [HideInInspector] public int chaNum;
    [HideInInspector] public int doublerBoostNum;
    [HideInInspector] public int chargingBoostNum;

    //ETC
    private Camera mainCamera;
    private ParticleSystem[] playerParticle;
    private GameObject playerModel;
    private GameObject finishMap;
    private PlayerHealth playerHealth;
    private Propeller propeller;
    private Image sliderFillImage;
    /// <summary>
    /// Cached waits so Blink and LevelTimer don't allocate a new WaitForSeconds on each step.
    /// </summary>
    private WaitForSeconds interval;
    private WaitForSeconds levelTime;
    
    [HideInInspector] public PlayerControl playerControl;
    [HideInInspector] public DataController dataController;
    [HideInInspector] public float playerPosition;
    /// <summary>
    /// Subtracted from playerPosition to give progressPosition.
    /// </summary>
    [HideInInspector] public float beforePosition;
    /// <summary>
    /// Time scale used whenever play resumes: 1, or 1.3 in hard mode once WaitForStart has read the
    /// setting.
    /// </summary>
    [HideInInspector] public float timeSetting;

    void Awake()
    {
        // The player must exist before Start, which looks it up by the "Player" tag and replaces
        // the prefab reference with the instance.
        Instantiate(player, playerSpawnPoint.position, playerSpawnPoint.rotation);
        dataController = GameObject.FindWithTag("DataController").GetComponent<DataController>();
        deliveryNum = dataController.playerData.delivery;
        flightDistNum = dataController.playerData.flightDist;
        deadTimeNum = dataController.playerData.deadTime;
        chaNum = dataController.playerData.characterSelection;
        doublerBoostNum = dataController.playerData.DoublerBoost;
        chargingBoostNum = dataController.playerData.chargingBoost;
        rubyAmount = dataController.playerData.rubyAmount;
        tutorialComplete = dataController.playerData.tutorialComplete;
        isVibration = dataController.playerData.vibration;
        removeAd = dataController.playerData.removeAd;

        // A finished tutorial wins over the stored TutorialOn flag.
        tutorialOn = PlayerPrefsX.GetBool("TutorialOn");

        if (tutorialComplete == true)
        {
            tutorialOn = false;
        }
    }

    public void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerModel = GameObject.FindWithTag("PlayerModel");
        mainCamera = Camera.main;
        // The particle array order comes from the hierarchy; PlayerExplosionEffect and Continue
        // use indices 1 and 8, so the player needs at least nine particle systems.
        playerParticle = player.GetComponentsInChildren<ParticleSystem>();
        sliderFillImage = healthSlider.GetComponentInChildren<Image>();
        playerControl = player.GetComponent<PlayerControl>();
        playerHealth = player.GetComponent<PlayerHealth>();
        propeller = player.GetComponentInChildren<Propeller>();
        interval = new WaitForSeconds(0.5f);
        levelTime = new WaitForSeconds(1f);

        startGame = true;
        pauseSwitch = false;
        isDead = false;
        finishGame = false;
        reachedBoss = false;
        resulting = false;
        // Layer 11 is the playing layer; Dead and the finish switch to 12, and Blink or Restart
        // set 11 again.
        player.gameObject.layer = 11;
        Time.timeScale = 1f;
        timeSetting = 1f;
        progressMeter = 0;
        levelTimer = 0;
        rubyNum = 0;
        rubyText.text = rubyNum.ToString();
        audioManager.Lowpass();
        vibrationToggle.isOn = isVibration;

        if (removeAd == false)
        {
            // Example with adCount 2: the first Start stores 2, the first ShowAd makes it 1, the
            // next lowers it to 0 and shows an ad, and the next Start resets it to 2.
            adPlayCount = PlayerPrefs.GetInt("AdCount", 0);
            if (adPlayCount <= 0)
            {
                adPlayCount = adCount;
                PlayerPrefs.SetInt("AdCount", adPlayCount);
            }
        }

        if(testMode == false)
        {
            AppLovin.HideAd();
        }

        var pilot = Instantiate(pilotModel[chaNum], playerModel.transform);
        pilot.GetComponent<Animator>().SetTrigger("Pose");

        // The sea map spawns even in the tutorial; the obstacles only spawn outside it.
        oceanSpawnTrig = true;

        if (tutorialOn == false)
        {
            rockSpawnTrig = true;
            seagullSpawnTrig = true;
            seaStackSpawnTrig = true;
            tornadoSpawnTrig = true;
            seaTornadoSpawn = true;
        }
        else
        {
            tutorialManager.enabled = true;
        }

        StartCoroutine(WaitForStart());

        // A stored boost is used up by this round: its count drops by one and is saved at once.
        if (doublerBoostNum > 0)
        {
            doublerBoostOn = true;
            rubyBoost.SetActive(true);
            doublerBoostNum--;
            dataController.playerData.DoublerBoost = doublerBoostNum;
            dataController.SaveGame();
        }

        if (chargingBoostNum > 0)
        {
            chargingBoost.SetActive(true);
            chargingBoostNum--;
            dataController.playerData.chargingBoost = chargingBoostNum;
            dataController.SaveGame();
            boastManager.chargingBoostValue = 3;
        }
        ChartboostSDK.Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        Advertisement.Initialize(gameID, testAdMode);
        adSwitch = PlayerPrefs.GetInt("AdSwitch", 0);
        StartCoroutine(LevelTimer());
        StartCoroutine(SlowUpdate());
    }

    /// <summary>
    /// Runs every 0.2 seconds of scaled time, so it stops advancing while Time.timeScale is 0.
    /// </summary>
    public IEnumerator SlowUpdate()
    {
        while (!isDead)
        {
            // This loop stops once isDead is set, so progress, bases and achievements are not
            // updated while the player is dead. Continue starts it again after a revive.
            playerPosition = player.transform.position.z / 100;
            // The cast binds before the multiplication: z of 1234 gives playerPosition 12.34, then
            // 12 times 5, so 60 km.
            progressMeter = (int) playerPosition * 5;
            progressPosition = playerPosition - beforePosition;
            progressBar.value = progressPosition;

            if (progressMeter >= 1000 && flight1000km == false)
            {
                flight1000km = true;
                GameServices.UnlockAchievement("1000키로 비행");
            }

            if (progressMeter >= 2000 && flight2000km == false)
            {
                flight2000km = true;
                GameServices.UnlockAchievement("2000키로 비행");
            }

            // The tutorial gets no destinations, boss or finish.
            if (tutorialOn == false)
            {
                if (progressPosition >= 8f && m_1Base == false) //1단계 기지로
                {
                    m_1Base = true;
                    crateManager.SpawnDestination(300f);
                    amountOfRock += 1f;
                }

                if (progressPosition >= 18f && m_2Base == false) //2단계 기지로
                {
                    m_2Base = true;
                    crateManager.SpawnDestination(300f);
                }

                if (progressPosition >= 28f && m_3Base == false) //기지로
                {
                    m_3Base = true;
                    crateManager.SpawnDestination(300f);
                    amountOfRock += 1f;
                }

                if (progressPosition >= 38f && m_4Base == false) //기지로
                {
                    m_4Base = true;
                    crateManager.SpawnDestination(300f);
                }

                if (progressPosition >= 48f && m_5Base == false) //기지로
                {
                    m_5Base = true;
                    crateManager.SpawnDestination(300f);
                    amountOfRock += 1f;
                }

                // The finishGame check keeps the boss from firing again after the finish has reset
                // reachedBoss.
                if (progressPosition >= bossManager.bossSpawnPoint && reachedBoss == false && finishGame == false)
                {
                    reachedBoss = true;
                    bossManager.ReachedBoss();
                    switch (levelNum)
                    {
                        case 1:
                            seagullSpawnTrig = false;
                            tornadoSpawnChance = 0.4f;
                            break;
                    }
                }

                // Once finishGame is set the player moves to layer 12, and LevelTimer stops
                // counting.
                if (progressPosition >= 100f && finishGame == false)
                {
                    finishGame = true;
                    reachedBoss = false;

                    player.layer = 12;
                    bossManager.Finish();
                    tornadoSpawnChance = 0f;

                    switch (levelNum)
                    {
                        case 1:
                            amountOfRock = 5f;
                            finishMap = MapPool.Instance.PopFromPool("Finishlevel1");
                            break;
                        case 2:
                            amountOfRock = 5f;
                            finishMap = MapPool.Instance.PopFromPool("Finishlevel2");
                           break;
                        case 3:
                            amountOfRock = 6f;
                            finishMap = MapPool.Instance.PopFromPool("Finishlevel3");
                            break;
                        case 4:
                            amountOfRock = 6f;
                            finishMap = MapPool.Instance.PopFromPool("Finishlevel4");
                            break;
                        case 5:
                            amountOfRock = 6f;
                            finishMap = MapPool.Instance.PopFromPool("Finishlevel5");
                            break;
                        // Level numbers outside 1 to 5 reuse the level 5 finish map and keep the
                        // current rock count.
                        default:
                            finishMap = MapPool.Instance.PopFromPool("Finishlevel5");
                            break;
                    }

                    // Keeps the pooled map's x and y and places it 300 units ahead of the player.
                    finishMap.transform.position = new Vector3(finishMap.transform.position.x, finishMap.transform.position.y, player.transform.position.z + 300);
                    finishMap.SetActive(true);
                }
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    void FixedUpdate()
    {
        // Escape is polled in FixedUpdate, so on Android it only shows the quit panel while
        // physics steps run, which is not the case when Time.timeScale is 0.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
                quit.SetActive(true);
        }
    }

    /// <summary>
    /// Any level sets the tornado chance to 0.15 first; levels 2 to 5 then turn off the previous
    /// level's flags and turn on their own, and other values change nothing else.
    /// </summary>
    public void LevelCheck(int level)
    {
        tornadoSpawnChance = 0.15f;

        if (level == 2)
        {
            oceanSpawnTrig = false;
            seagullSpawnTrig = false;
            seaStackSpawnTrig = false;
            tornadoSpawnTrig = false;
            seaTornadoSpawn = false;

            mapSpawnTrig = true;
            glacierSpawnTrig = true;
            hotAirballoonSpawnTrig = true;
        }
        else if (level == 3)
        {
            mapSpawnTrig = false;
            glacierSpawnTrig = false;
            hotAirballoonSpawnTrig = false;

            grassSpawnTrig = true;
            eagleSpawnTrig = true;
            mountainSpawnTrig = true;
            darkRockSpawnTrig = true;
            tornadoSpawnTrig = true;
        }
        else if (level == 4)
        {
            rockSpawnTrig = false;
            mountainSpawnTrig = false;
            darkRockSpawnTrig = false;

            sandTornadoSpawn = true;
            redRockSpawnTrig = true;
            sphinxPhyramidSpawnTrig = true;
            hotAirballoonSpawnTrig = true;

        }
        else if (level == 5)
        {
            eagleSpawnTrig = false;
            tornadoSpawnTrig = false;
            redRockSpawnTrig = false;
            sphinxPhyramidSpawnTrig = false;
            hotAirballoonSpawnTrig = false;
            sandTornadoSpawn = false;

            mapSpawnTrig = true;
            deadTreeSpawnTrig = true;
            rockSpawnTrig = true;
            darkRockSpawnTrig = true;
            fireballSpawnTrig = true;
            fireTornadoSpawn = true;
        }
    }

    public void Dead()
    {
        DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 0.1f, 1f);
        // isDead ends the SlowUpdate and LevelTimer loops at their next check.
        isDead = true;
        // The camera and player tweens below are created after KillAll, so it does not stop them.
        DOTween.KillAll();
        playerControl.activeControl = false;
        boastManager.boastEnable = false;
        crateManager.ableToUse = false;

        Vector3 slowedRotation = mainCamera.transform.rotation.eulerAngles; // 느리게할 회전값 변수 생성
        slowedRotation.x = 36f; //느리게할 회전값을 바라보는 각도로 설정

        mainCamera.transform.DOLocalMoveZ(-35, 1f); //카메라 이동
        mainCamera.transform.DORotate(slowedRotation, 1f);//카메라 회전(뷰 전환)
        mainCamera.DOOrthoSize(30, 1f); //카메라 줌 아웃

        // Empty fuel only plays the slow fall; the explosion and StopGame follow here only when
        // health is already 0.
        if (fuelGaugeManager.fuelSlider.value == 0) //연료 게이지가 0일 경우
        {
            playerHealth.isDead = true;
            player.transform.DOLocalRotate(new Vector3(17, 0, 0), 1.5f); //플레이어 고개 숙임
            player.transform.DOMoveY(0, 2.5f); //플레이어 하강
            player.transform.DOScale(new Vector3(2f, 2f, 2f), 2.5f); //플레이어 크기 증가
        }

        // This check must run before health is forced to 0 on the next lines, or every death would
        // explode.
        if (playerHealth.m_CurrentHealth == 0) //체력이 0이면
        {
            playerControl.currentSpeed = 0f;
            PlayerExplosionEffect();
        }

        playerHealth.m_CurrentHealth = 0;
        healthSlider.value = playerHealth.m_CurrentHealth;
        sliderFillImage.color = Color.red;
        player.layer = 12;
    }

    /// <summary>
    /// Swaps to the dead canvas, saves rubies and reports score and distance, then counts the
    /// result texts up over two seconds and may show an ad; Continue can undo the canvas swap.
    /// </summary>
    public void StopGame()
    {
        Debug.Log("StopGame");
        audioManager.m_PlayerEffectAudio.PlayOneShot(deadSound);

        mainCanvas.SetActive(false);
        staticCanvas.SetActive(false);
        deadCanvas.SetActive(true);
        playerModel.SetActive(false);

        Debug.Log("루비 저장");
        SaveRubyAmount();

        Debug.Log("점수 저장");
        SaveScore();
        
        Debug.Log("비행 거리 저장");
        SaveDistance();

        Debug.Log("효과음 배경음 일시정지");
        audioManager.Lowpass();

        audioManager.m_BGMAudio.Pause();
        audioManager.m_PlayerAudio.Pause();

        // DOText types the text in over two seconds; Restart and GoToLobby complete these tweens
        // instead of leaving when resulting is true.
        score.DOText(scoreManager.score.ToString(), 2f);

        string distNum = progressMeter.ToString() + " km";
        flightDist.DOText(distNum,2f);

        ruby.DOText(rubyNum.ToString(), 2f);

        ShowAd();
    }

    /// <summary>
    /// A 1.5 second DOTween sequence: OnStart hides the model and plays the explosion, and
    /// OnComplete calls StopGame.
    /// </summary>
    public void PlayerExplosionEffect() //플레이어 폭팔 연출
    {
        var seq = DOTween.Sequence()
            .OnStart(() => { //연출 시작 전 설정
                playerModel.SetActive(false); //플레이어 이미지 끄기
                playerParticle[1].Stop(); //엔진 이펙트 끄기
                playerParticle[8].Play(); //폭팔 이펙트 생성
                audioManager.m_PlayerEffectAudio.PlayOneShot(expolsionSound);
            })
            .AppendInterval(1.5f) //폭팔 연출 1.5초
            .OnComplete(() => { //폭팔 연출이 끝나고
                StopGame(); //게임 종료
            });
        seq.Play();
    }

    /// <summary>
    /// Toggles between paused and playing; in the tutorial DOTween keeps running, and only the
    /// canvas sorting order and the tutorial pause button change.
    /// </summary>
    public void Pause()
    {
        if (pauseSwitch == false)
        {
            audioManager.m_UIAudio.clip = puaseSound;
            audioManager.m_UIAudio.Play();
            pauseSwitch = true;
            warning.SetActive(false);
    
            if (tutorialOn == false)
            {
                DOTween.PauseAll();
                pauseButton.SetActive(true);
            }
            else
            {
                canvas.sortingOrder = 2;
                pauseButtoninTutorial.SetActive(true);
            }

            // Resuming restores timeSetting, not 1, so hard mode stays at 1.3 after a pause.
            Time.timeScale = 0f;
            audioManager.SFXVolume.DOPause();
        }
        else if (pauseSwitch == true)
        {
            audioManager.m_UIAudio.clip = playSound;
            audioManager.m_UIAudio.Play();
            pauseSwitch = false;
            optionPanel.SetActive(false);
            acceptQuitButton.SetActive(false);
            warning.SetActive(true);

            if (tutorialOn == false)
            {
                DOTween.PlayAll();
                pauseButton.SetActive(false);
            }
            else
            {
                canvas.sortingOrder = 0;
                pauseButtoninTutorial.SetActive(false);
            }

            Time.timeScale = timeSetting;
            audioManager.SFXVolume.DOPlay();
        }
        audioManager.Lowpass();
    }

    /// <summary>
    /// Reloads the Game scene unless resulting is true, in which case the tap only completes
    /// running tweens.
    /// </summary>
    public void Restart()
    {
        audioManager.m_EffectAudio.PlayOneShot(tapSound);

        if (resulting == true)
        {
            DOTween.CompleteAll();
        }
        else if (resulting == false)
        {
            warning.SetActive(true);
            pauseButton.SetActive(false); //퍼즈버튼 끄기

            boastManager.BoastInit();
            bonusManager.Initialize();
            player.layer = 11;
            audioManager.m_PlayerAudio.pitch = 1f;
            audioManager.m_EngineSoundPitch = 1f;
            audioManager.SFXVolume.DOPlay();
            DOTween.KillAll();
            System.GC.Collect();

            // LoadScene finishes on the next frame, so SaveInfo and ShowAd below still run in this
            // scene.
            SceneManager.LoadScene("Game"); //씬 로드

            SaveInfo();
            // A dead player already ran ShowAd through StopGame, so it is only called here when
            // leaving alive.
            if (isDead == false)
            {
                ShowAd();
            }
        }
    }

    /// <summary>
    /// Resumes from the pause menu, or revives the player after death; the isDead check lets one
    /// death be revived only once.
    /// </summary>
    public void Continue()
    {
        audioManager.m_EffectAudio.PlayOneShot(tapSound);

        if (tutorialOn == false)
        {
            DOTween.PlayAll();
        }
        else
        {
            canvas.sortingOrder = 0;
        }
        startGame = false;
        pauseSwitch = false;

        if (tutorialOn == false)
        {
            pauseButton.SetActive(false);
        }
        else
        {
            pauseButtoninTutorial.SetActive(false);
        }

        optionPanel.SetActive(false);
        warning.SetActive(true);
        audioManager.m_PlayerAudio.Play();
        if (isDead == true) //이어하기를 두번 누르지 않게
        {
            isDead = false;
            // Kills the falling and scaling tweens Dead left on the player before resetting its
            // pose.
            DOTween.Kill(player.transform);
            // Zero-duration tweens that put the player back at height 5 with no rotation.
            player.gameObject.transform.DOMove(new Vector3(player.transform.position.x, 5, player.transform.position.z), 0f);
            player.gameObject.transform.DORotate(Vector3.zero, 0f);
            playerModel.gameObject.transform.DOLocalMove(Vector3.zero, 0f);
            playerModel.gameObject.transform.DOLocalRotate(Vector3.zero, 0f);
            healthSlider.DOKill();
            healthSlider.value = healthSlider.maxValue;
            fuelSlider.value = fuelSlider.maxValue;
            playerHealth.m_CurrentHealth = healthSlider.maxValue;
            // A fuel death marked the plane as crashing; the revived plane is not.
            playerHealth.isDead = false;
            // Blink keeps the player on layer 12 for about two seconds and then sets layer 11 and
            // control back on.
            StartCoroutine(Blink());
            // StopGame swapped the play canvases for the dead canvas; the round goes on with them.
            deadCanvas.SetActive(false);
            mainCanvas.SetActive(true);
            staticCanvas.SetActive(true);
            bonusManager.Initialize();
            audioManager.m_PlayerAudio.pitch = 1f;
            audioManager.m_EngineSoundPitch = 1f;
            audioManager.m_BGMAudio.Play();
            playerParticle[1].Stop(); //엔진 이펙트 끄기
            boastManager.BoastInit();
            boastManager.BoastInit2();
            crateManager.ableToUse = true;
            // The loops below end at death; toggling enabled re-runs OnEnable, which starts the
            // fuel and propeller loops.
            StartCoroutine(SlowUpdate());
            StartCoroutine(LevelTimer());
            fuelGaugeManager.enabled = false;
            fuelGaugeManager.enabled = true;
            propeller.enabled = false;
            propeller.enabled = true;
        }
        playerModel.SetActive(true);
        Time.timeScale = timeSetting;
        audioManager.Lowpass(); 
    }

    /// <summary>
    /// Shows or hides the quit confirmation in place of the pause button; each tap flips both.
    /// </summary>
    public void Quit()
    {
        audioManager.m_EffectAudio.PlayOneShot(tapSound);
        pauseButton.SetActive(!pauseButton.activeInHierarchy);
        acceptQuitButton.SetActive(!acceptQuitButton.activeInHierarchy);
    }

    /// <summary>
    /// Returns to the lobby unless resulting is true; like Restart, it saves before LoadScene takes
    /// effect and shows an ad only when leaving alive.
    /// </summary>
    public void GoToLobby()
    {
        audioManager.m_EffectAudio.PlayOneShot(tapSound);

        if (resulting == true)
        {
            DOTween.CompleteAll();
        }
        else if (resulting == false)
        {
            DOTween.KillAll();
            SaveInfo();
            System.GC.Collect();

            SceneManager.LoadScene("Lobby"); //로비 씬 로드

            if (isDead == false)
            {
                ShowAd();
            }
        }
    }

    /// <summary>
    /// Opens or closes the option panel, hiding the pause button that fits the current mode while
    /// the panel is open.
    /// </summary>
    public void Option(bool setOn)
    {
        audioManager.m_EffectAudio.PlayOneShot(tapSound);
        if (setOn == true)
        {
            if (tutorialOn == false)
            {
                pauseButton.SetActive(false);
            }
            else
            {
                pauseButtoninTutorial.SetActive(false);
            }
            optionPanel.SetActive(true);
        }
        else if (setOn == false)
        {
            if (tutorialOn == false)
            {
                pauseButton.SetActive(true);
            }
            else
            {
                pauseButtoninTutorial.SetActive(true);
            }
            optionPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Flips the tutorial pause button and the skip confirmation.
    /// </summary>
    public void TutorialSkipCheck()
    {
        pauseButtoninTutorial.SetActive(!pauseButtoninTutorial.activeInHierarchy);
        tutorialSkipConfirm.SetActive(!tutorialSkipConfirm.activeInHierarchy);
    }

    /// <summary>
    /// Writes the skip flags before GoToLobby, so the next scene sees the tutorial as off.
    /// </summary>
    public void TutorialSkip()
    {
        PlayerPrefsX.SetBool("TutorialSkip", true);
        PlayerPrefsX.SetBool("TutorialOn", false);
        GoToLobby();
    }

    public void ChangingVibrationButton(bool newValue)
    {
        audioManager.m_EffectAudio.PlayOneShot(tapSound);

        vibrationToggle.isOn = newValue;
        isVibration = newValue;
        dataController.playerData.vibration = newValue;
        dataController.SaveGame();
    }

    public void RubyGettingUI()
    {
        rubyText.text = rubyNum.ToString();
    }

    /// <summary>
    /// Control is flipped off here and flipped back at the end, so it relies on activeControl being
    /// true when the scene starts.
    /// </summary>
    public IEnumerator WaitForStart()
    {
        playerControl.activeControl = !playerControl.activeControl;
        player.transform.DOMoveY(5, waitControlTime);
        boastManager.boastEnable = false;
        crateManager.ableToUse = false;

        yield return new WaitForSeconds(1.5f);
        startImage[0].SetActive(true); //3초전 이미지 생성
        yield return new WaitForSeconds(1.5f);
        startImage[0].SetActive(false);
        startImage[1].SetActive(true); //3
        // Hard mode is read after three seconds, so the countdown's first three seconds run at
        // normal speed.
        difficultyHard = PlayerPrefsX.GetBool("DifficultyHard");
        if (difficultyHard == true)
        {
            Time.timeScale = 1.3f;
            timeSetting = 1.3f;
        }
        // With waitControlTime 5, the second image shows from second 3 to 5; in hard mode those 2
        // scaled seconds take about 1.54 real seconds.
        yield return new WaitForSeconds(waitControlTime - 3);
        startImage[1].SetActive(false);

        // In the tutorial, control is not handed back here.
        if (tutorialOn == false)
        {
            playerControl.activeControl = !playerControl.activeControl;
            boastManager.boastEnable = true;
            crateManager.ableToUse = true;
        }

    }

    /// <summary>
    /// Four half-second steps hide and show the model twice.
    /// </summary>
    public IEnumerator Blink()
    {
        playerModel.SetActive(false);
        yield return interval;
        playerModel.SetActive(true);
        yield return interval;
        playerModel.SetActive(false);
        yield return interval;
        playerModel.SetActive(true);
        yield return interval;
        playerControl.activeControl = true;
        player.layer = 11;
    }

    /// <summary>
    /// Counts one second per scaled second only when the scale is at least 1, so pause and slow
    /// motion are skipped; at 1.3 a tick comes about every 0.77 real seconds.
    /// </summary>
    public IEnumerator LevelTimer()
    {
        while (!isDead)
        {
            if (Time.timeScale >= 1f && finishGame == false)
            {
                levelTimer = levelTimer + 1;
            }

            yield return levelTime;
        }
    }

    /// <summary>
    /// Retries caching every second until Chartboost reports it is initialized, then shows the
    /// interstitial.
    /// </summary>
    public IEnumerator ReadyPlayAds()
    {
        while (!ChartboostSDK.Chartboost.isInitialized())
        {
            ChartboostSDK.Chartboost.cacheInterstitial(CBLocation.HomeScreen);
            yield return new WaitForSeconds(1);
        }
        ChartboostSDK.Chartboost.showInterstitial(CBLocation.HomeScreen);
    }

    /// <summary>
    /// Adds this round's distance to the total and counts one more run, then saves and reports
    /// achievement percentages: a total of 2500 km reports 25, and 10 runs report 20.
    /// </summary>
    public void SaveInfo()
    {
        flightDistNum += progressMeter;
        dataController.playerData.flightDist = flightDistNum;
        GameServices.ReportAchievementProgress("총 10000키로 비행", (flightDistNum / 10000f) * 100);
        
        deadTimeNum += 1;
        dataController.playerData.deadTime = deadTimeNum;
        dataController.SaveGame();
        GameServices.ReportAchievementProgress("천국의 계단", (deadTimeNum / 50f) * 100);
    }

    /// <summary>
    /// Adds only the rubies gained since the last call: 10 at the first death adds 10, and 14 after
    /// a revive adds 4 more; the value is written to disk by the next SaveGame.
    /// </summary>
    public void SaveRubyAmount()
    {
        rubyAmount += (rubyNum - savedRubyNum);
        dataController.playerData.rubyAmount = rubyAmount;
        savedRubyNum = rubyNum;
    }

    /// <summary>
    /// The leaderboard follows difficultyHard as WaitForStart read it.
    /// </summary>
    public void SaveScore()
    {
        if (difficultyHard == false)
        {
            GameServices.ReportScore(scoreManager.score, "Score_Normal");
        }
        else
        {
            GameServices.ReportScore(scoreManager.score, "Score_Hard");
        }
    }

    public void SaveDistance()
    {
        if (difficultyHard == false)
        {
            GameServices.ReportScore(progressMeter, "Flight Distance_Normal");
        }
        else
        {
            GameServices.ReportScore(progressMeter, "Flight Distance_Hard");
        }
    }

    /// <summary>
    /// Counts down only without the remove-ads purchase; the ad is shown only on the call that
    /// brings the counter to exactly 0.
    /// </summary>
    public void ShowAd()
    {
        if (removeAd == false)
        {
            adPlayCount--;
            PlayerPrefs.SetInt("AdCount", adPlayCount);

            if (adPlayCount == 0)
            {
                if (adSwitch == 0)
                {
                    PlayerPrefs.SetInt("AdSwitch", 1);
                    // When Chartboost is not yet initialized, ReadyPlayAds waits for it and then
                    // shows the ad.
                    if (ChartboostSDK.Chartboost.isInitialized())
                    {
                        ChartboostSDK.Chartboost.showInterstitial(CBLocation.HomeScreen);
                    }
                    else
                    {
                        StartCoroutine(ReadyPlayAds());
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("AdSwitch", 0);
                    // When the placement is not ready, this turn shows nothing, though the switch
                    // has already been flipped.
                    if (Advertisement.IsReady(unityAdsPlacementId))
                    {
                        Advertisement.Show(unityAdsPlacementId);
                    }
                }
            }
        }
    }

    void OnApplicationQuit()
    {
        SaveInfo();
    }
}
