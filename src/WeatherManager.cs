using UnityEngine;

/// <summary>
/// The rain BossManager turns on at the level 1 boss and off after the finish.
/// </summary>
public class WeatherManager : MonoBehaviour
{
    public bool weatherOn;
    public ParticleSystem rain;
}
