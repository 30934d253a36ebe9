using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses spawned objects by prefab name. Prefabs come from Resources under that name; Recycle
/// deactivates an object so the next Spawn of its name takes it again.
/// </summary>
public static class ObjectPool
{
    private static readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    public static GameObject Spawn(string name, Transform parent)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(name, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(name, pool);
        }
        // Objects of an unloaded scene are gone.
        pool.RemoveAll(o => o == null);
        GameObject obj = pool.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(Resources.Load<GameObject>(name), parent, false);
            obj.name = name;
            pool.Add(obj);
        }
        else
        {
            obj.transform.SetParent(parent, false);
            obj.SetActive(true);
        }
        return obj;
    }

    public static T Spawn<T>(string name, Transform parent) where T : Component
    {
        return Spawn(name, parent).GetComponent<T>();
    }

    public static T Spawn<T>(string name, Transform parent, Vector3 position) where T : Component
    {
        T obj = Spawn<T>(name, parent);
        obj.transform.position = position;
        return obj;
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        obj.gameObject.SetActive(false);
    }
}
