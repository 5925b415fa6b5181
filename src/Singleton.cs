using UnityEngine;

/// <summary>
/// One instance per type. The cached instance is looked up again whenever it equals null, as a
/// destroyed object does after a scene load.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
            }

            return instance;
        }
    }
}
