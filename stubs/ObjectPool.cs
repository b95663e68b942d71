// Stand-in for the ObjectPool extension methods (Spawn/Recycle): Spawn reuses an inactive recycled
// copy of the prefab or instantiates a new one; Recycle deactivates a spawned copy and keeps it for
// its prefab (an object the pool did not spawn is destroyed). Destroyed copies are forgotten.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
    // spawned copy -> the prefab it came from; prefab -> its recycled (inactive) copies
    static readonly Dictionary<GameObject, GameObject> origin =
        new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
    static readonly Dictionary<GameObject, List<GameObject>> pooled =
        new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);

    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        if (prefab == null) return null;
        GameObject key = prefab.gameObject;
        if (pooled.TryGetValue(key, out List<GameObject> list))
        {
            list.RemoveAll(g => g == null || g.activeSelf);
            if (list.Count > 0)
            {
                GameObject go = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.SetActive(true);
                return go.GetComponent<T>();
            }
        }
        Forget();
        T copy = UnityEngine.Object.Instantiate(prefab, position, rotation) as T;
        if (copy != null) origin[copy.gameObject] = key;
        return copy;
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        if (obj == null) return;
        GameObject go = obj.gameObject;
        if (!origin.TryGetValue(go, out GameObject prefab) || prefab == null)
        {
            origin.Remove(go);
            UnityEngine.Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        if (!pooled.TryGetValue(prefab, out List<GameObject> list))
            pooled[prefab] = list = new List<GameObject>();
        if (!list.Contains(go)) list.Add(go);
    }

    // Drops destroyed copies and prefabs.
    static void Forget()
    {
        foreach (var kv in origin) if (kv.Key == null || kv.Value == null) origin.Remove(kv.Key);
        foreach (GameObject p in pooled.Keys) if (p == null) pooled.Remove(p);
    }
}
