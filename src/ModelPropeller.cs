/*
 * Spins the object about its local forward axis in a coroutine that runs every 0.02 seconds while
 * it is active, with the turn per step growing from zero up to speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModelPropeller : MonoBehaviour
{
    public float speed;
    public float time;

    void Start()
    {
        StartCoroutine(SlowUpdate());
    }

    IEnumerator SlowUpdate()
    {
        yield return new WaitForSeconds(0.02f);

        while (gameObject.activeInHierarchy)
        {
            // Mathf.Lerp clamps time to 1, so once time passes 1 each step turns by the full
            // speed.
            time += Time.deltaTime / 10;
            // Lerps from 0 toward speed, so the turn builds up until time reaches 1.
            float currentSpeed = Mathf.Lerp(0, speed, time);
            if (Time.timeScale != 0f)
            {
                transform.Rotate(Vector3.forward, currentSpeed);
            }

            yield return new WaitForSeconds(0.02f);
        }
    }
}
