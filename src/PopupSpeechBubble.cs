/*
 * Grows the bubble to full scale over one second with an elastic overshoot.
 */
using UnityEngine;
using DG.Tweening;

//Utilize Tutorial SpeechBubble Effect
public class PopupSpeechBubble : MonoBehaviour
{
    private Transform transform;

    void Start()
    {
        transform = GetComponent<Transform>();

        transform.DOScale(1f, 1f).SetEase(Ease.OutElastic);
    }
}
