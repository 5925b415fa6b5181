using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes this object (the main camera or its parent) around where it is. The shake only adds an
/// offset and takes it back, so other moves of the camera are kept.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 offset;
    private WaitForSeconds interval = new WaitForSeconds(0.02f);

    /// <summary>
    /// amount is the strength (1 to 5 from the obstacle list); a tenth of it is the largest offset
    /// in units. A new shake replaces one still running.
    /// </summary>
    public void ShakeCamera(float amount, float duration)
    {
        StopAllCoroutines();
        StartCoroutine(Shake(amount * 0.1f, duration));
    }

    IEnumerator Shake(float range, float duration)
    {
        // Scaled time, so a pause freezes the shake too.
        float endTime = Time.time + duration;

        while (Time.time < endTime)
        {
            transform.localPosition -= offset;
            offset = new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0f);
            transform.localPosition += offset;

            yield return interval;
        }

        transform.localPosition -= offset;
        offset = Vector3.zero;
    }
}
