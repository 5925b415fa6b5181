/*
 * Plays a pop sound each time the panel is enabled and scales it from zero to 0.5 on the next
 * Update. On disable the scale goes back to zero, so every reopening animates again.
 */
using UnityEngine;
using DG.Tweening;

//this script is utilized pop-up-event for only panels
public class PopupUI : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip popupSound;
    private Transform transform;
    private bool popUpEnable;

    private void OnEnable()
    {
        popUpEnable = true;

        if (audioSource != null)
        {
            audioSource.PlayOneShot(popupSound);
        }
    }

    void Start()
    {
        transform = GetComponent<Transform>();

        // Start runs after the first OnEnable but before the first Update, so the scale is zero
        // before the first tween.
        if (transform.localScale != Vector3.zero)
        {
            transform.localScale = Vector3.zero;
        }
    }

    void Update()
    {
        if (popUpEnable)//because character panel popup once
        {
            popUpEnable = false;
            transform.DOScale(0.5f, 0.7f).SetEase(Ease.OutExpo);
        }
    }

    private void OnDisable()
    {
        transform.localScale = Vector3.zero;
    }
}
