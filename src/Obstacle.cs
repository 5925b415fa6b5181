/*
 * Holds an obstacle prefab with its damage and camera-shake amounts, each slider-limited by Range
 * in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Obstacle
{
    public GameObject prefab;
    [Range(10, 100)]
    public int damageValue;
    [Range(1, 5)]
    public int cameraShakeValue;
}
