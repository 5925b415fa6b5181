using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared base of ObjectPool, ObstaclePool and MapPool. Objects are kept inactive by name, and a
/// popped object is always inactive and named exactly like its prefab, so callers can place it
/// before SetActive(true) runs its OnEnable.
/// </summary>
public class Pool<T> : Singleton<T> where T : MonoBehaviour
{
    [Header("Prefab")]
    public GameObject[] prefabs;

    private Dictionary<string, Queue<GameObject>> pool = new Dictionary<string, Queue<GameObject>>();

    public GameObject PopFromPool(string name, Transform parent)
    {
        Queue<GameObject> queue;

        // A pooled object is reused first; only an empty pool makes a new copy.
        if (pool.TryGetValue(name, out queue) && queue.Count > 0)
        {
            GameObject pooled = queue.Dequeue();
            pooled.transform.SetParent(parent);
            return pooled;
        }

        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i].name == name)
            {
                // The prefab is made inactive first, so the copy is born inactive and its Awake
                // and OnEnable wait for the caller's SetActive(true).
                prefabs[i].SetActive(false);
                GameObject obj = Instantiate(prefabs[i], parent);
                // Drops the "(Clone)" suffix, since callers match objects by prefab name.
                obj.name = name;
                return obj;
            }
        }

        return null;
    }

    public void PushToPool(string name, GameObject obj, Transform parent)
    {
        obj.SetActive(false);
        obj.transform.SetParent(parent);

        if (!pool.ContainsKey(name))
        {
            pool.Add(name, new Queue<GameObject>());
        }

        pool[name].Enqueue(obj);
    }
}
