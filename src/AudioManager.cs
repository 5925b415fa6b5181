using UnityEngine;

/// <summary>
/// Holds the game's audio sources and clips on the GameManager object, and muffles the music while
/// the game is paused or the player is dead.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [Header("Audio Source")]
    public AudioSource m_BGMAudio;
    public AudioSource m_PlayerAudio;
    public AudioSource m_PlayerEffectAudio;
    public AudioSource m_EffectAudio;
    public AudioSource m_UIAudio;
    public AudioSource m_WarningAudio;
    public AudioSource m_WeatherAudio;
    // Paused and played with the game's pause button.
    public AudioSource SFXVolume;

    [Header("BGM")]
    // One clip per level, indexed by levelNum - 1.
    public AudioClip[] m_inGameBGMClip;

    [Header("Effect Clip")]
    public AudioClip m_ChargingCrateClip;
    public AudioClip m_FuelGettingClip;
    public AudioClip m_RepairGettingClip;
    public AudioClip m_MissionCompletedClip;
    public AudioClip m_InputBonusItemClip;

    [Header("Player Clip")]
    public AudioClip m_PlayerCrashClip1;
    public AudioClip m_PlayerCrashClip2;
    public AudioClip m_PlayerCrashClip3;
    public AudioClip m_PlayerDiedClip;
    public AudioClip m_PlayerWarningClip;

    [Header("Engine")]
    // The engine pitch the turns, boost and landing return to; low health lowers it.
    public float m_EngineSoundPitch = 1f;

    [Header("Lowpass")]
    // Filter on the music; enabled means muffled.
    public AudioLowPassFilter m_LowPassFilter;

    private GameManager gameManager;

    void Awake()
    {
        // Found in Awake because GameManager's Start already calls Lowpass.
        gameManager = GetComponent<GameManager>();
    }

    public void Lowpass()
    {
        // Muffled while paused (timeScale 0) or dead, clear otherwise.
        m_LowPassFilter.enabled = Time.timeScale == 0f || gameManager.isDead;
    }
}
