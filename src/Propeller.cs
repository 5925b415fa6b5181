/*
 * Spins this object about its forward axis every 0.02 seconds until GameManager reports the player
 * dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Propeller : MonoBehaviour
{
    public float speed;
    public float time;

    private GameManager gameManager;

    private void OnEnable()
    {
        StartCoroutine(SlowUpdate());
    }

    private void Start()
    {
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    private IEnumerator SlowUpdate()
    {
        yield return new WaitForSeconds(0.2f);

        while (gameManager.isDead == false)
        {
            // time grows by a tenth of the last frame's deltaTime per step, so with 1/60-second
            // frames it reaches 1, and full speed, after about 600 steps. This code never resets
            // it, so re-enabling keeps the speed already built up.
            time += Time.deltaTime / 10;
            // Lerps from 0 toward speed, so the turn builds up until time reaches 1.
            float currentSpeed = Mathf.Lerp(0, speed, time);
            if (Time.timeScale != 0)
            {
                transform.Rotate(Vector3.forward, currentSpeed);
            }

            yield return new WaitForSeconds(0.02f);
        }
    }
}
