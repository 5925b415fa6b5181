using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Applies the stored bonus item: fuel refills the fuel bar as a fuel pickup does, repair refills
/// the health bar. Repair pickups use ApplyRepair too.
/// </summary>
public class BonusItem : MonoBehaviour
{
    // Fuel or health added by one use; capped by the bar's maximum.
    public float addValue;

    GameObject fuelUI;
    GameObject healthUI;
    Slider fuelSlider;
    Slider healthSlider;
    AudioManager audioManager;
    PlayerHealth playerHealth;
    ParticleSystem[] playerParticle;

    void Start()
    {
        GameObject player = GameObject.FindWithTag("Player");
        fuelUI = GameObject.FindWithTag("FuelUI");
        healthUI = GameObject.FindWithTag("HealthUI");
        audioManager = GameObject.FindWithTag("GameManager").GetComponent<AudioManager>();
        fuelSlider = fuelUI.GetComponent<Slider>();
        healthSlider = healthUI.GetComponent<Slider>();
        playerHealth = player.GetComponent<PlayerHealth>();
        playerParticle = player.GetComponentsInChildren<ParticleSystem>();
    }

    public void ApplyFuel()
    {
        // The same refill as FuelManager.ApplyFuel: the bar fills over 0.5 s while the gauge pops.
        Sequence fuelSeq = DOTween.Sequence();

        fuelSeq.Append(fuelUI.transform.DOScale(1.3f, 0.8f).SetEase(Ease.InOutElastic))
        .Insert(0, fuelSlider.DOValue(fuelSlider.value + addValue, 0.5f))
        .InsertCallback(0, () =>
        {
            audioManager.m_EffectAudio.PlayOneShot(audioManager.m_FuelGettingClip);
        })
        .Append(fuelUI.transform.DOScale(1f, 0.8f).SetEase(Ease.InOutElastic));

        playerParticle[14].Play();

        fuelSeq.Play();
    }

    public void ApplyRepair()
    {
        // Health changes at once while the bar animates toward it, as in LevelManager's refill.
        playerHealth.m_CurrentHealth = Mathf.Min(playerHealth.m_CurrentHealth + addValue, healthSlider.maxValue);

        Sequence repairSeq = DOTween.Sequence();

        repairSeq.Append(healthUI.transform.DOScale(1.25f, 0.8f).SetEase(Ease.OutElastic))
        .Insert(0, healthSlider.DOValue(playerHealth.m_CurrentHealth, 1f))
        .InsertCallback(0, () =>
        {
            audioManager.m_EffectAudio.PlayOneShot(audioManager.m_RepairGettingClip);
        })
        .Append(healthUI.transform.DOScale(1f, 0.2f).SetEase(Ease.OutCubic));

        // The smoke stops and the repair effect plays; SetHealthUI brings the smoke, warning and
        // engine pitch back in line with the new health.
        playerParticle[1].Stop();
        playerParticle[2].Stop();
        playerParticle[3].Play();
        playerHealth.SetHealthUI();

        repairSeq.Play();
    }
}
