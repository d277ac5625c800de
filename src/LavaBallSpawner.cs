/*
 * Keeps a fixed pool of LavaBall copies under this spawner and launches them one by one from the
 * spawn point. Untriggered spawners cycle through the pool for as long as they are active;
 * triggered ones run a single pass when the player stays inside their 2D trigger. Both paths reuse
 * a ball only once it has been deactivated, so the pool size caps how many are in flight at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LavaBallSpawner : MonoBehaviour
{
    public LavaBall _lavaBall;

    public int NumberOfEnemies = 1;
    public float spawnDelay = 1f;
    public Vector3 SpawnLocation = Vector3.zero;
    public bool offset;
    /// <summary>
    /// When true, spawning waits for the player in the trigger instead of starting on enable.
    /// </summary>
    public bool Triggered;
    public float XaxisSpeed;
    private float walkingSpeed;
    private bool firstObjectSpawned;
    [Header("LavaBall Jump Height")]
    public bool isActive = true;
    public float jumpHeight = 1.0f;  // default value
    public float timeToJumpApex = 0.5f; // default value
    public float GravityForce = 3f; // default value
    // Object Rotate Speed
    public float RotateSpeed = 600.0f;

    /// <summary>
    /// Filled once in Awake and never resized; both coroutines walk it in order.
    /// </summary>
    List<LavaBall> enemyList = new List<LavaBall>();

    /// <summary>
    /// Guards against starting a second wave while one is running, since the trigger fires every
    /// physics step the player stays inside.
    /// </summary>
    private bool waveSpawn = true;

    private void Awake()
    {
        // Instantiate Enemies
        for (int i = 0; i < NumberOfEnemies; i++)
        {
            // Each ball is given this spawner's jump, gravity, speed and rotation settings,
            // parented here and hidden until a timer places it.
            LavaBall _lb = Instantiate(_lavaBall, new Vector3(1, 1, 0), Quaternion.identity);
            _lb.jumpHeight = jumpHeight;
            _lb.timeToJumpApex = timeToJumpApex;
            _lb.GravityForce = GravityForce;
            _lb.XaxisSpeed = XaxisSpeed;
            _lb.RotateSpeed = RotateSpeed;
            _lb.transform.parent = transform;
            _lb.gameObject.SetActive(false);
            enemyList.Add(_lb);
        }

        MainGameManager.instance.AddEnemyToList(gameObject);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reset so the next pass launches its first ball without the usual delay.
    /// </summary>
    private void OnEnable()
    {
        // Check First Object has been Spawned
        firstObjectSpawned = false;

        // Start Coroutine
        if (!Triggered)
        {
            StartCoroutine(SpawnTimer());
        }
        else
        {
            waveSpawn = true;
        }
    }
    private void OnDisable()
    {
        // Cleared before stopping coroutines so a pending wave cannot re-arm the trigger.
        waveSpawn = false;
        // Stop Coroutine
        StopAllCoroutines();

        // Disable all objects
        foreach (var enemy in enemyList)
        {
            // Hidden balls are moved back to the spawner so none stays where it was left.
            enemy.transform.position = transform.position;
            enemy.gameObject.SetActive(false);

        }
    }


    private void OnTriggerStay2D(Collider2D col)
    {
        if (Triggered && col.gameObject.tag == "Player" && waveSpawn)
        {
            waveSpawn = false;
            StartCoroutine(WaveTimer());
        }
    }

    private IEnumerator SpawnTimer()
    {
        // Apply Delay
        float delay = spawnDelay;
        // With spawnDelay 1 and offset set, the first ball appears after 2 seconds and each later
        // one after 1 second.
        while (gameObject.activeInHierarchy)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                // Enemy Ref
                LavaBall lavaBall = enemyList[i];

                if (!firstObjectSpawned)
                {
                    firstObjectSpawned = true;
                    delay = 0.0f;
                    if (offset)
                    {
                        delay = spawnDelay * 2;
                    }
                }
                else
                {
                    delay = spawnDelay;
                }

                
                yield return new WaitForSeconds(delay);

                if (!lavaBall.gameObject.activeInHierarchy)
                {
                    lavaBall.transform.position = new Vector3(transform.position.x + SpawnLocation.x, transform.position.y + SpawnLocation.y, 0);
                    lavaBall.gameObject.SetActive(true);
                }


            }
            // Yields once per pass so an empty pool cannot loop forever within one frame.
            yield return new WaitForEndOfFrame();
        }
    }
    
    private IEnumerator WaveTimer()
    {
        // Apply Delay
        float delay = spawnDelay;

        // firstObjectSpawned is only reset in OnEnable, so after the first wave each wave's
        // opening ball also waits spawnDelay; offset is not applied here.
        for (int i = 0; i < enemyList.Count; i++)
        {
            LavaBall lavaBall = enemyList[i];

            if (!firstObjectSpawned)
            {
                firstObjectSpawned = true;
                delay = 0.0f;
            }
            else
            {
                delay = spawnDelay;
            }


            
            yield return new WaitForSeconds(delay);

            // As in the timer, a ball still in flight is left where it is.
            if (!lavaBall.gameObject.activeInHierarchy)
            {
                lavaBall.transform.position = new Vector3(transform.position.x + SpawnLocation.x, transform.position.y + SpawnLocation.y, 0);
                lavaBall.gameObject.SetActive(true);
            }
            


        }

        // The trigger re-arms one second after the last ball is placed.
        yield return new WaitForSeconds(1);
        waveSpawn = true;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Unlike the spawn itself, the icon keeps the spawner's z instead of 0.
        Vector3 spawnTarget = new Vector3(transform.position.x + SpawnLocation.x, transform.position.y + SpawnLocation.y, transform.position.z);
        Gizmos.DrawIcon(spawnTarget, _lavaBall.name, true);
    }


}
