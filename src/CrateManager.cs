/*
 * Handles crate drops toward a destination base. SpawnDestination takes a pooled base for the
 * current level and places it dist ahead of the player with a random x and yaw. DropButton spends
 * a crate only when the game runs at normal speed, crates remain and the cooldown allows it. It
 * places a pooled crate just below and ahead of the player, opens a side screen whose camera
 * follows the crate, and restarts a timer that closes the screen. UsingTimer blocks drops for
 * timer seconds, and refused presses flash a "prepare" or "no more" message, one at a time.
 * Initialize refills the count saved in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class CrateManager : MonoBehaviour
{
    public GameManager gameManager;
    public AudioManager audioManager;
    public int crateCount;
    public float timer;
    public GameObject renderCamera;
    public GameObject sideScreen;
    public DropCrate dropCrate;
    public GameObject pool;
    public Text prepareText;
    public Text noMoreText;
    public AudioClip dropSound;

    private GameObject player;
    private GameObject m_Base;
    private GameObject crate;
    private Vector3 cameraPos;
    private Vector3 basePosition;
    private Vector3 baseRotation;
    private Vector3 cratePosition;
    private WaitForSeconds screenCloseWait;
    private WaitForSeconds dropCooldownWait;
    private string m_BaseName;
    private IEnumerator coroutine;

    public bool onCamera, ableToUse;
    public int crateNum;


    private int maxCount;
    private float ranPosX;
    private float ranRotY;
    private bool CR_running, displayText;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        // Side screen closes one second less than dropCrate.lifeTime after the latest drop.
        screenCloseWait = new WaitForSeconds(dropCrate.lifeTime - 1);
        dropCooldownWait = new WaitForSeconds(timer);
        displayText = false;

        // Inspector crate count saved as the amount Initialize restores.
        maxCount = crateCount;
    }

    public void Initialize()
    {
        crateCount = maxCount;
        ableToUse = true;
        crateNum = 0;
    }

    public void SpawnDestination(float dist)
    {
        if (gameManager.levelNum == 1)
        {
            // Integer range 1 to 3 picks one of three lighthouse variants.
            m_BaseName = "Lighthouse" + Random.Range(1, 4);
            m_Base = ObjectPool.Instance.PopFromPool(m_BaseName, pool.transform);
        }
        else if (gameManager.levelNum == 2)
        {
            m_Base = ObjectPool.Instance.PopFromPool("AntarcticBase", pool.transform);
        }
        else if (gameManager.levelNum == 3)
        {
            m_Base = ObjectPool.Instance.PopFromPool("GrassBase", pool.transform);
        }
        else if (gameManager.levelNum == 4)
        {
            m_Base = ObjectPool.Instance.PopFromPool("DesertBase", pool.transform);
        }
        else if (gameManager.levelNum == 5)
        {
            m_Base = ObjectPool.Instance.PopFromPool("VolcanicBase", pool.transform);
        }

        // Integer ranges give x from -30 to 37 and yaw from -170 to 34.
        ranPosX = Random.Range(-30, 38);
        ranRotY = Random.Range(-170, 35);

        basePosition.x = ranPosX;
        basePosition.y = m_Base.transform.position.y;
        basePosition.z = player.transform.position.z + dist;
        m_Base.transform.position = basePosition;

        baseRotation.x = 0;
        baseRotation.y = ranRotY;
        baseRotation.z = 0;
        m_Base.transform.DORotate(baseRotation, 0);

        m_Base.SetActive(true);
    }

    public void DropButton()
    {
        // A time scale below 1, such as when paused, blocks drops as well as an empty count or the
        // cooldown.
        if (Time.timeScale >= 1 && crateCount > 0 && ableToUse)
        {
            audioManager.m_PlayerEffectAudio.PlayOneShot(dropSound);
            crateCount--;
            // The next slot shows an empty crate, so LevelManager refills it at the next take-off.
            gameManager.levelManager.crate[crateNum].sprite = Resources.Load<Sprite>("UI/CrateEmpty");
            crateNum++;
            crate = ObjectPool.Instance.PopFromPool("Crate", pool.transform);
            cratePosition.x = player.transform.position.x;
            cratePosition.y = player.transform.position.y - 1;
            cratePosition.z = player.transform.position.z + 1;
            crate.transform.position = cratePosition;
            crate.SetActive(true);

            // A drop while the screen is open only retargets the camera, because FollowCam reads
            // crate on every pass.
            if (!sideScreen.activeInHierarchy && !onCamera)
            {
                onCamera = true;
                StartCoroutine(FollowCam());
                sideScreen.SetActive(true);
            }

            // Stops the previous close timer so the delay restarts from this drop rather than the
            // first one.
            if (CR_running)
            {
                CR_running = false;
                StopCoroutine(coroutine);
            }

            coroutine = InactiveTimer();
            StartCoroutine(coroutine);
        }
        else if (!displayText)
        {
            // Positive timeScale is not checked here, so a press refused only because time is
            // slowed shows no message.
            if (crateCount > 0 && !ableToUse)
            {
                TextEffect(prepareText);
            }
            else if (crateCount == 0)
            {
                TextEffect(noMoreText);
            }
        }

        // ableToUse is still true after a successful drop, so this starts the cooldown. It also
        // runs for presses refused while slowed or out of crates.
        if (ableToUse) StartCoroutine(UsingTimer());
    }

    /// <summary>
    /// Shows the message for 2.9 s (0.7 s fade in, 1.5 s hold, 0.7 s fade out). displayText blocks
    /// another message until it ends.
    /// </summary>
    private void TextEffect(Text text)
    {
        displayText = true;
        Sequence seq = DOTween.Sequence()
       .OnPlay(() =>
       {
           text.gameObject.SetActive(true);
       })
       .Append(text.DOFade(1, 0.7f))
       .AppendInterval(1.5f)
       .Append(text.DOFade(0, 0.7f))
       .OnComplete(() =>
       {
           text.gameObject.SetActive(false);
           displayText = false;
       });
        seq.Play();
    }

    /// <summary>
    /// Keeps the camera's x and y, stays 30 units behind the crate on z and faces it, updating
    /// about every 0.01 s until onCamera is cleared.
    /// </summary>
    IEnumerator FollowCam()
    {
        while (onCamera)
        {
            cameraPos = renderCamera.transform.position;
            cameraPos.z = crate.transform.position.z - 30;
            renderCamera.transform.position = cameraPos;
            renderCamera.transform.LookAt(crate.transform);
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator InactiveTimer()
    {
        CR_running = true;
        yield return screenCloseWait;
        // CR_running is cleared when DropButton stops this timer, which guards against closing the
        // screen from an interrupted run.
        if (CR_running)
        {
            sideScreen.SetActive(false);
            onCamera = false;
        }
        CR_running = false;
    }
    /// <summary>
    /// Cooldown between drops; dropCooldownWait was built from timer in Start, so later changes to
    /// timer have no effect.
    /// </summary>
    IEnumerator UsingTimer()
    {
        ableToUse = false;
        yield return dropCooldownWait;
        ableToUse = true;
    }
}
