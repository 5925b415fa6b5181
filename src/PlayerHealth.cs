/*
 * Tracks the player's health and drives the health slider, the warning effects and the sounds.
 * Start sets maximum health to 100 plus the upgrade and character bonuses from saved player data.
 * Collisions and triggers call TakeDamage, which lowers health unless test mode is on, then either
 * tweens the slider and plays a random crash clip or, at zero, calls GameManager.Dead. SetHealthUI
 * then picks the color, engine pitch and smoke for the health band. Blink leaves the plane without
 * damage for two seconds by moving it to layer 12, because the damage checks require layer 11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PlayerHealth : MonoBehaviour
{
    public float m_ColorChangingTime;
    [Header("Damage")]
    public GameObject playerModel;
    public float m_DefaultDamageValue;
    public float m_BossDamageValue;
    [SerializeField]
    public Obstacle[] obstacle;

    public bool isDead;

    private GameObject manager;
    private GameObject healthUI;
    private BoxCollider playerCollider;
    private Slider healthSlider;
    private Image m_FillImage;

    private CameraShake cameraShake;
    private AudioManager audioManager;
    private GameManager gameManager;
    private DataController dataController;

    private ParticleSystem[] particle;
    private ParticleSystem.MainModule particleModule;

    /// <summary>
    /// One cached half-second wait, reused by every step of Blink.
    /// </summary>
    private WaitForSeconds interval;
    private float m_StartingHealth;
    private int crashSoundNum;

    [Header("UI")]
    public Color m_FullHealthColor = new Color(119f / 255f, 1f, 0f);
    public Color m_ZeroHealthColor = new Color(1f, 155f / 255f, 0f);
    public float m_CurrentHealth = 100f;

    void Start()
    {
        manager = GameObject.FindWithTag("GameManager");
        healthUI = GameObject.FindWithTag("HealthUI");
        cameraShake = Camera.main.GetComponentInParent<CameraShake>();
        gameManager = manager.GetComponent<GameManager>();
        audioManager = gameManager.audioManager;
        dataController = gameManager.dataController;

        playerCollider = GetComponent<BoxCollider>();
        particle = GetComponentsInChildren<ParticleSystem>();
        // particle[1] is the second ParticleSystem found on this object and its children;
        // SetHealthUI starts, stops and resizes it through this module.
        particleModule = particle[1].main;
        healthSlider = healthUI.GetComponent<Slider>();
        m_FillImage = healthSlider.GetComponentInChildren<Image>();

        // For example, upgradeHealth 20 and characterHealth 10 give a maximum of 130, and both the
        // slider and health start full at that value.
        healthSlider.maxValue = 100 + dataController.playerData.upgradeHealth + dataController.playerData.characterHealth;
        m_StartingHealth = healthSlider.maxValue;
        m_CurrentHealth = m_StartingHealth;

        interval = new WaitForSeconds(0.5f);
        crashSoundNum = 1;
        healthSlider.value = healthSlider.maxValue;
        isDead = false;
    }

    public void TakeDamage(float amount)
    {
        if(gameManager.isVibration)
        {
            Handheld.Vibrate();
        }

        // In test mode health never drops, but the hit is still counted and the effects still
        // play.
        if(gameManager.testMode == false)
        {
            m_CurrentHealth -= amount;
        }

        gameManager.hitPoint++;

        if(m_CurrentHealth > 0)
        {
            // Killing the previous slider tween keeps back-to-back hits from tweening toward an
            // old value.
            healthSlider.DOKill();
            healthSlider.DOValue(m_CurrentHealth, m_ColorChangingTime).SetEase(Ease.OutCirc);

            healthUI.transform.DOScale(1.25f, 0.8f).SetEase(Ease.OutElastic).OnComplete(TakeDamageUIEffect);

            // Random.Range with int bounds excludes the upper bound, so this picks 1, 2 or 3.
            crashSoundNum = Random.Range(1, 4);

            switch (crashSoundNum)
            {
                case 1:
                    audioManager.m_PlayerEffectAudio.clip = audioManager.m_PlayerCrashClip1;
                    break;
                case 2:
                    audioManager.m_PlayerEffectAudio.clip = audioManager.m_PlayerCrashClip2;
                    break;
                case 3:
                    audioManager.m_PlayerEffectAudio.clip = audioManager.m_PlayerCrashClip3;
                    break;
            }

            audioManager.m_PlayerEffectAudio.Play();
        }
        else
        {
            // At zero or below, health is pinned to 0 and the slider is set at once instead of
            // tweened.
            m_CurrentHealth = 0f;
            healthSlider.value = m_CurrentHealth;
            gameManager.Dead();

            audioManager.m_PlayerEffectAudio.clip = audioManager.m_PlayerDiedClip;
            audioManager.m_PlayerEffectAudio.Play();
        }

        // This also runs at zero health, where none of the three bands in SetHealthUI match.
        SetHealthUI();

        //if only player don't crash
        if(m_CurrentHealth > 0 && isDead == false)
        {
            StartCoroutine(Blink());
        }
    }

    public void SetHealthUI()
    {
        //change UI and sound for waring message
        if (m_CurrentHealth >= 60f)
        {
            m_FillImage.DOKill();
            m_FillImage.color = Color.Lerp(m_ZeroHealthColor, m_FullHealthColor, m_CurrentHealth / m_StartingHealth);

            if(audioManager.m_EngineSoundPitch != 1)
            {
                audioManager.m_EngineSoundPitch = 1;
            }
            if(particle[1].isPlaying)
            {
                particle[1].Stop();
            }
            
            particleModule.startSize = 0.5f;
        }
        if (m_CurrentHealth >= 30f && m_CurrentHealth < 60f)
        {
            // Yellow flashes for six one-second yoyo loops. The red below loops without end until
            // a later high-band call kills the fill tweens.
            m_FillImage.DOColor(Color.yellow, 1f).SetLoops(6, LoopType.Yoyo).SetEase(Ease.InOutCubic);
            audioManager.m_EngineSoundPitch = 0.9f;

            audioManager.m_WarningAudio.clip = audioManager.m_PlayerWarningClip;
            audioManager.m_WarningAudio.Play();
            if (particle[1].isPlaying == false)
            {
                particle[1].Play();
            }

            particleModule.startSize = 0.5f;
        }
        if (m_CurrentHealth > 0f && m_CurrentHealth < 30f)
        {
            m_FillImage.DOColor(Color.red, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
            audioManager.m_EngineSoundPitch = 0.8f;

            audioManager.m_WarningAudio.clip = audioManager.m_PlayerWarningClip;
            audioManager.m_WarningAudio.Play();
            if(particle[1].isPlaying == false)
            {
                particle[1].Play();
            }

            particleModule.startSize = 1f;
        }
    }

    void TakeDamageUIEffect()
    {
        //restore healthUI scale
        healthUI.transform.DOScale(1, 0.8f).SetEase(Ease.OutCubic);
    }

    private void OnCollisionEnter(Collision collision)
    {
        bool check = false;

        //Obstacle interaction
        if (collision.gameObject.CompareTag("Obstacle") && gameObject.layer == 11)
        {
            // Only the first matching entry deals its damage and camera shake.
            for(int i = 0; i < obstacle.Length; i++)
            {
                //if collision object has a same name with obstacle array prefab
                if(collision.gameObject.name == obstacle[i].prefab.name)
                {
                    //take damage and shake camera
                    TakeDamage(obstacle[i].damageValue);
                    cameraShake.ShakeCamera(obstacle[i].cameraShakeValue, 0.3f);

                    //change status 
                    i = obstacle.Length; //for break
                    check = true;
                }
            }
            
            // Obstacles with no matching entry take the default damage and a shake of strength 3.
            if(!check) //if the object hasn't prefab name in the obstacle array
            {
                TakeDamage(m_DefaultDamageValue);
                CameraShake();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        //take damage when user hit boss
        if (other.CompareTag("Boss") && gameObject.layer == 11)
        {
            TakeDamage(m_BossDamageValue);
            cameraShake.ShakeCamera(5f, 0.5f);

            if (m_CurrentHealth > 0)
            {
                StartCoroutine(Blink());
            }
        }

        // After death, the falling plane explodes and stops on an obstacle or the ground; reaching
        // the ocean hides the model, stops it and ends the game.
        if(isDead)
        {
            if (other.CompareTag("Obstacle") || other.CompareTag("Ground"))
            {
                gameManager.PlayerExplosionEffect();
                gameManager.playerControl.currentSpeed = 0f;
            }
            if (other.CompareTag("Ocean"))
            {
                playerModel.SetActive(false);
                gameManager.playerControl.currentSpeed = 0f;
                gameManager.StopGame();
            }
        }
    }

    public void CameraShake()
    {
        cameraShake.ShakeCamera(3f, 0.5f);
    }

    public IEnumerator Blink() //When user get a damage, plane is blinking for user-safe
    {
        gameObject.layer = 12; //temporarily change layer

        // As a trigger, the collider raises OnTriggerEnter instead of physical collisions while
        // blinking.
        playerCollider.isTrigger = true;

        // The model is hidden and shown twice at half-second steps, so layer 11 and the solid
        // collider come back after two seconds.
        playerModel.SetActive(false);

        yield return interval;

        playerModel.SetActive(true);

        yield return interval;

        playerModel.SetActive(false);

        yield return interval;

        playerModel.SetActive(true);

        yield return interval;

        gameObject.layer = 11; //Player-layer

        playerCollider.isTrigger = false;
    }
}
