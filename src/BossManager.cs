/*
 * Stages the boss encounter for each level. ReachedBoss picks bossList[levelNum - 1] for levels 1
 * to 5 and sets level-specific flags. On level 1 it also starts rain, fades the sunlight to
 * darkness over 5 s, and then turns on the player light and the Lightning loop. SpawnBoss plays a
 * 5 s blinking warning with the music lowered, then switches to the boss music and creates the
 * boss ahead of the player. Finish undoes this: it brightens the light and clears the weather on
 * level 1, and crossfades back to the level's in-game music.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class BossManager : MonoBehaviour
{
    public GameObject[] bossList;
    public int bossSpawnPoint;
    public float spawnDistAfterPlayer;
    public GameObject objectPool;
    public GameManager gameManager;
    public AudioManager audioManager;
    public WeatherManager weatherManager;

    [Header("Sound & UI & Light")]
    public AudioClip bossBGMClip;
    public AudioClip wheatherClip;
    public AudioClip thunderClip;
    public AudioClip warningClip;
    public GameObject warningUI;
    public Text warningText;
    public Light directLight;
    
    private GameObject player;
    private GameObject playerLightObj;
    private Vector3 bossPosition;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerLightObj = GameObject.FindWithTag("PlayerLight");

        warningUI.SetActive(false);
        // The player light stays off until the level 1 storm has darkened the scene.
        playerLightObj.SetActive(false);
    }
    private void SpawnBoss(GameObject boss)
    {
        audioManager.m_WarningAudio.PlayOneShot(warningClip);

        Sequence mySequence = DOTween.Sequence()
        .OnStart(() =>
        {
            warningUI.SetActive(true);
            // Infinite blink, stopped by the DOKill in the completion callback.
            warningText.DOFade(1, 1).SetLoops(-1, LoopType.Yoyo);
            audioManager.m_BGMAudio.DOFade(0.1f, 0.5f);
        })
        .AppendInterval(5f)
        .OnComplete(() =>
        {
            warningUI.SetActive(false);
            audioManager.m_BGMAudio.clip = bossBGMClip;
            audioManager.m_BGMAudio.Play();
            audioManager.m_BGMAudio.DOFade(1, 7f).SetEase(Ease.InQuad);
            warningText.DOKill();
            warningText.DOFade(0, 0);

            // The boss is centred at x 0, keeps its prefab height, and appears
            // spawnDistAfterPlayer ahead of the player at the moment the warning ends.
            bossPosition.x = 0;
            bossPosition.y = boss.transform.position.y;
            bossPosition.z = player.transform.position.z + spawnDistAfterPlayer;
            Instantiate(boss, bossPosition, boss.transform.rotation);

        });
        mySequence.Play();
    }

    public void ReachedBoss()
    {
        if (gameManager.levelNum == 1)
        {
            audioManager.m_WeatherAudio.clip = wheatherClip;
            audioManager.m_WeatherAudio.Play();
            audioManager.m_WeatherAudio.DOFade(1, 2);

            weatherManager.weatherOn = true;
            weatherManager.rain.Play();

            // The player light and lightning start only after the 5 s fade to darkness has
            // finished.
            Sequence seq = DOTween.Sequence()
            .Prepend(directLight.DOIntensity(0, 5))
            .OnComplete(() =>
            {
                playerLightObj.SetActive(true);
                StartCoroutine(Lightning());
            });
            seq.Play();

            SpawnBoss(bossList[0]);
        }
        else if (gameManager.levelNum == 2)
        {
            gameManager.hotAirballoonSpawnTrig = false;
            SpawnBoss(bossList[1]);
        }
        else if (gameManager.levelNum == 3)
        {
            SpawnBoss(bossList[2]);
        }
        else if (gameManager.levelNum == 4)
        {
            SpawnBoss(bossList[3]);
        }
        else if (gameManager.levelNum == 5)
        {
            gameManager.tornadoSpawnTrig = true;
            SpawnBoss(bossList[4]);
        }
    }

    private void Sunshine()
    {
        playerLightObj.SetActive(false);
        audioManager.m_WeatherAudio.Stop();
        // Volume is zeroed so the next level 1 boss fades the weather sound in from silence.
        audioManager.m_WeatherAudio.volume = 0;
        weatherManager.weatherOn = false;
        weatherManager.rain.Stop();
    }

    public void Finish()
    {
        if (gameManager.levelNum == 1)
        {
            // Light returns to intensity 1 over 3 s, and only then are the rain and player light
            // removed.
            directLight.DOIntensity(1, 3).OnComplete(Sunshine);
        }
        if (gameManager.levelNum == 5)
        {
            gameManager.fireballSpawnTrig = false;
            gameManager.fireTornadoSpawn = false;
        }

        // Music dips to 0.1 over 1 s, switches to the level's clip at that low volume, then rises
        // over 2 s. Level 1 uses m_inGameBGMClip[0].
        Sequence seq = DOTween.Sequence()
        .Append(audioManager.m_BGMAudio.DOFade(0.1f, 1))
        .AppendCallback(() =>
        {
            audioManager.m_BGMAudio.clip = audioManager.m_inGameBGMClip[gameManager.levelNum - 1];
            audioManager.m_BGMAudio.Play();
        })
        .Append(audioManager.m_BGMAudio.DOFade(1, 2).SetEase(Ease.InQuad));
        seq.Play();
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so the gaps are whole seconds from 10 to 20.
    /// finishGame is checked again after the wait so no flash plays once the game is over. Each
    /// flash raises the intensity to 2 and back in 0.7 s.
    /// </summary>
    IEnumerator Lightning()
    {
        while (!gameManager.finishGame)
        {
            int time = Random.Range(10, 21);
            yield return new WaitForSeconds(time);
            if (!gameManager.finishGame)
            {
                directLight.DOIntensity(2, 0.35f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutElastic);
                audioManager.m_WeatherAudio.PlayOneShot(thunderClip);
            }
        }
    }
}
