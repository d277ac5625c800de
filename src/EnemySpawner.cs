/*
 * Keeps a fixed pool of enemies created once in Awake. While the player stays inside its trigger,
 * it runs repeated spawn passes that activate each pooled enemy that is inactive and not marked
 * killed, either at a fixed offset or at a distance from the player. Killed enemies are held back
 * until their WasKilled flag is cleared, either at once or after a 3 second delay. Disabling the
 * spawner stops all passes and returns every pooled enemy to it, inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{

    public enum MoveDirection
    {
        None,
        Left,
        Right
    }

    private Player _player;
    public GameObject enemyToSpawn;
    public int NumberOfEnemies = 1;
    public float spawnDelay = 1;
    public bool QuickReSpawn;
    public Vector3 SpawnLocation = Vector3.zero;
    public bool PositionAheadOfPlayer;
    [Header("Set If PositionAheadOfPlayer Is True")]
    [Tooltip("Set If PositionAheadOfPlayer Is True")]
    public MoveDirection moveDirection;
    public bool ChangeDirectionWithPlayerXscaleChange = false;

    //spawn
    private List<EnemyHealthManager> enemyList = new List<EnemyHealthManager>();
    private bool firstObjectSpawned;
    private bool waveSpawn = true;
    private bool deadCheckComplete = false;

    // Use this for initialization
    void Awake ()
    {
        _player = FindObjectOfType<Player>();
        for (int i = 0; i < NumberOfEnemies; i++)
        {
            // Every pooled enemy is parented to the spawner and needs an EnemyHealthManager, which
            // the passes read for WasKilled and use to reach its transform.
            GameObject enemyObject = Instantiate(enemyToSpawn, new Vector3(1, 1, 0), Quaternion.identity);
            EnemyHealthManager enemyHealthManager = enemyObject.GetComponent<EnemyHealthManager>();
            enemyObject.transform.parent = transform;
            enemyObject.SetActive(false);
            enemyList.Add(enemyHealthManager);
        }

        // The spawner registers with MainGameManager and then deactivates itself below, so no
        // spawning happens until it is enabled again.
        MainGameManager.instance.AddEnemyToList(this.gameObject);

        //disable first loop
        this.gameObject.SetActive(false);
    }

    //restart new spawning
    void OnEnable()
    {
        // Resetting these on each enable gives the next cycle an immediate first spawn and lets
        // the trigger start a pass.
        firstObjectSpawned = false;
        waveSpawn = true;
        deadCheckComplete = false;
    }

    //stop wave function and disable all objects
    void OnDisable()
    {
        waveSpawn = false;

        StopAllCoroutines();
        for (int i = 0; i < enemyList.Count; i++)
        {
            EnemyHealthManager enemyHealthManager = enemyList[i];
            enemyHealthManager.transform.position = transform.position;
            enemyHealthManager.WasKilled = false;
            enemyHealthManager.gameObject.SetActive(false);
        }

    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // waveSpawn acts as a lock: it is cleared before a pass starts and set again one
            // second after the pass ends, so passes never overlap and repeat for as long as the
            // player stays inside.
            if (waveSpawn)
            {
                waveSpawn = false;
                StartCoroutine(WaveTimer());
            }
        }
    }

    IEnumerator WaveTimer()
    {
        float delay = spawnDelay;
        for (int i = 0; i < enemyList.Count; i++)
        {
            EnemyHealthManager enemy = enemyList[i];
            // Only one killed enemy is handled at a time, because deadCheckComplete blocks others
            // until it is cleared. With QuickReSpawn the flag is cleared at once, so the enemy can
            // spawn again later in this same pass; otherwise WasKilledDelay clears it after 3
            // seconds.
            if (enemy.WasKilled && !deadCheckComplete)
            {
                deadCheckComplete = true;
                if (!QuickReSpawn)
                {
                    StartCoroutine(WasKilledDelay(enemy));
                }
                else
                {
                    enemy.WasKilled = false;
                    deadCheckComplete = false;
                }
            }

            //check first obejct to spawn first quick
            if (!firstObjectSpawned)
            {
                // This is set on the first enemy checked after an enable, spawned or not, so only
                // that check gets the zero delay.
                firstObjectSpawned = true;
                delay = 0;
            }
            else
            {
                delay = spawnDelay;
            }

            if (!enemy.gameObject.activeInHierarchy && !enemy.WasKilled)
            {
                yield return new WaitForSeconds(delay);
                if (!PositionAheadOfPlayer)
                {
                    enemy.transform.position = new Vector3(this.transform.position.x + SpawnLocation.x, this.transform.position.y + SpawnLocation.y, 1);
                }
                else
                {
                    //starting scale
                    if (moveDirection == MoveDirection.Right)
                    {
                        enemy.transform.localScale = new Vector3(-1, this.transform.localScale.y, this.transform.localScale.z);
                    }
                    else if (moveDirection == MoveDirection.Left)
                    {
                        enemy.transform.localScale = new Vector3(1, this.transform.localScale.y, this.transform.localScale.z);
                    }

                    //change direction if player xscale changed
                    if (ChangeDirectionWithPlayerXscaleChange)
                    {
                        enemy.transform.localScale = new Vector3(_player.transform.localScale.x * 1, this.transform.localScale.y, this.transform.localScale.z);
                    }

                    // The enemy is placed 15 units along its own x scale from the player, ignoring
                    // SpawnLocation.x. With the player at x = 10, a Right direction gives scale -1
                    // and x = -5, while a Left direction gives scale 1 and x = 25. When
                    // ChangeDirectionWithPlayerXscaleChange is set, the player's x scale replaces
                    // that choice.
                    Vector3 tempVect = new Vector3(_player.transform.position.x + enemy.transform.localScale.x * 15, this.transform.position.y + SpawnLocation.y, 1);
                    enemy.transform.position = tempVect;
                }
                enemy.gameObject.SetActive(true);
            }
        }

        //wait before restarting spawn cycle
        yield return new WaitForSeconds(1);
        waveSpawn = true;
    }

    //give time for killed enemy to be settled before re-spawning
    IEnumerator WasKilledDelay(EnemyHealthManager enemy)
    {
        yield return new WaitForSeconds(3);
        enemy.WasKilled = false;
        deadCheckComplete = false;
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        float size = 1;
        
        // Draws the gizmo at the spawner plus SpawnLocation: a triangle pointing in moveDirection
        // with a cross through the point, and an icon looked up by the prefab's name.
        Vector3 tempVect = new Vector3(transform.position.x + SpawnLocation.x, transform.position.y + SpawnLocation.y, transform.position.z);
        if (moveDirection == MoveDirection.Right)
        {
            //position
            Gizmos.DrawLine(tempVect - Vector3.up * size, tempVect + Vector3.right * size);
            Gizmos.DrawLine(tempVect - Vector3.down * size, tempVect + Vector3.right * size);
            Gizmos.DrawLine(tempVect - Vector3.up * size, tempVect + Vector3.up * size);
            Gizmos.DrawLine(tempVect - Vector3.left * size, tempVect + Vector3.left * size);
        }
        else if (moveDirection == MoveDirection.Left)
        {
            Gizmos.DrawLine(tempVect - Vector3.up * size, tempVect + Vector3.left * size);
            Gizmos.DrawLine(tempVect - Vector3.down * size, tempVect + Vector3.left * size);
            Gizmos.DrawLine(tempVect - Vector3.up * size, tempVect + Vector3.up * size);
            Gizmos.DrawLine(tempVect - Vector3.right * size, tempVect + Vector3.right * size);
        }
        Gizmos.DrawIcon(tempVect, enemyToSpawn.name, true);
    }
}
