using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of prefabs and hands them out in turn, so projectiles and effects are not
/// instantiated during play.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    // The BoomerRang of every copy pooled from a prefab that has one: the player's fire-shield pieces.
    [HideInInspector]
    public List<BoomerRang> badguys = new List<BoomerRang>();

    // Copies by the prefab's instance id, the one handed out longest ago first.
    Dictionary<int, List<GameObject>> poolDictionary = new Dictionary<int, List<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Every instance of an enemy asks for its projectile pool, so only the first call for a
    /// prefab makes copies.
    /// </summary>
    public void CreatePool(GameObject prefab, int size)
    {
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey))
        {
            return;
        }

        List<GameObject> pool = new List<GameObject>();
        bool isFireShield = prefab.GetComponent<BoomerRang>() != null;

        for (int i = 0; i < size; i++)
        {
            GameObject copy = Instantiate(prefab);
            copy.SetActive(false);
            pool.Add(copy);

            if (isFireShield)
            {
                badguys.Add(copy.GetComponent<BoomerRang>());
            }
        }

        poolDictionary.Add(poolKey, pool);
    }

    /// <summary>
    /// Places and activates the next copy; scaleX is its facing, which projectiles read as their
    /// direction.
    /// </summary>
    public void ReuseObject(GameObject prefab, Vector3 position, Quaternion rotation, float scaleX)
    {
        GameObject copy = NextInTurn(prefab);
        Vector3 scale = copy.transform.localScale;
        Reuse(copy, position, rotation, new Vector3(scaleX, scale.y, scale.z));
    }

    public void ReuseObjectWithScale(GameObject prefab, Vector2 position, Quaternion rotation, Vector2 scale)
    {
        GameObject copy = NextInTurn(prefab);
        Reuse(copy, position, rotation, new Vector3(scale.x, scale.y, copy.transform.localScale.z));
    }

    /// <summary>
    /// Takes back the live copy of the prefab that was handed out longest ago.
    /// </summary>
    public void DeactivateObject(GameObject prefab, Vector3 position, Quaternion rotation, float scaleX)
    {
        foreach (GameObject copy in poolDictionary[prefab.GetInstanceID()])
        {
            if (copy.activeSelf)
            {
                copy.SetActive(false);
                return;
            }
        }
    }

    /// <summary>
    /// The first inactive copy, or the oldest one when all are live; it moves to the back of the line.
    /// </summary>
    GameObject NextInTurn(GameObject prefab)
    {
        List<GameObject> pool = poolDictionary[prefab.GetInstanceID()];
        GameObject next = pool[0];

        foreach (GameObject copy in pool)
        {
            if (!copy.activeSelf)
            {
                next = copy;
                break;
            }
        }

        pool.Remove(next);
        pool.Add(next);
        return next;
    }

    void Reuse(GameObject copy, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        // A live copy is taken back first, so it starts over like an idle one.
        if (copy.activeSelf)
        {
            copy.SetActive(false);
        }

        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.transform.localScale = scale;
        copy.SetActive(true);

        PoolObject poolObject = copy.GetComponent<PoolObject>();
        if (poolObject != null)
        {
            poolObject.OnObjectReuse();
        }
    }
}
