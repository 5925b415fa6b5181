/*
 * Animates a tap hint while enabled. After 0.2 seconds, and then every 3.5 seconds, it scales to 1
 * while fading in over one second, holds 0.8 seconds, then grows to 1.3 while fading out.
 * Disabling clears switchOn, so the loop ends at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialTouchIndicator : MonoBehaviour
{
    Transform transform;
    Image fingerImage;
    bool switchOn;

    void Start()
    {
        transform = GetComponent<Transform>();
        fingerImage = GetComponent<Image>();
    }

    private void OnEnable()
    {
        switchOn = true;

        StartCoroutine(Indicator());
    }

    IEnumerator Indicator()
    {
        yield return new WaitForSeconds(0.2f);

        while (switchOn)
        {
            MotionLoop();

            yield return new WaitForSeconds(3.5f);
        }
    }

    void MotionLoop()
    {
        // The sequence takes 2.8 seconds, which fits inside the 3.5-second gap between runs.
        var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(1f, 1f)).Join(fingerImage.DOFade(1f, 1f)).
            AppendInterval(0.8f).Append(transform.DOScale(1.3f, 1f)).Join(fingerImage.DOFade(0f, 1f));
        seq.Play();
    }

    private void OnDisable()
    {
        switchOn = false;
    }
}
