using UnityEngine;

/// <summary>
/// Pool of the finish maps ("Finishlevel1" to "Finishlevel5"); a popped map is kept under this
/// object.
/// </summary>
public class MapPool : Pool<MapPool>
{
    public GameObject PopFromPool(string name)
    {
        return PopFromPool(name, transform);
    }
}
