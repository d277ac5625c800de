/*
 * Creates a pool of five copies of the assigned prefab at scene start.
 */
using UnityEngine;

public class PlayerProjectileObjectPool : MonoBehaviour
{
    public GameObject prefab;
    void Start()
    {
        PoolManager.instance.CreatePool(prefab, 5);        
    }
    
    void Update()
    {      
    }
}
