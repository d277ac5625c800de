/*
 * Pools NumberOfEnemies RepeatingPlatforms as children in Awake, passes its direction to each one,
 * registers itself with the game manager and deactivates. Each enable switches on any pooled
 * platform that is off, stacking them apart for vertical travel. A coroutine then keeps waiting
 * spawnDelay and re-activating each platform that has gone inactive, placing it one unit behind
 * the spawner along its travel. OnDisable stops that loop and parks the inactive platforms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformSpawner : MonoBehaviour
{
    public enum MoveDirection
    {
        Left,
        Right,
        Up,
        Down,
        None
    }

    public RepeatingPlatforms objectToSpawn;
    public Vector3 SpawnLocation;
    public MoveDirection moveDirection = MoveDirection.Left;

    public int NumberOfEnemies = 1;
    public float spawnDelay = 1;

    List<RepeatingPlatforms> enemyList = new List<RepeatingPlatforms>();

    void Awake()
    {
        int count = NumberOfEnemies;

        for (int i = 0; i < count; i++)
        {
            RepeatingPlatforms go = Instantiate(objectToSpawn);
            go.transform.position = new Vector3(1, 1, 0);

            // None matches no branch, so the platform keeps the moveDirection set on the prefab.
            if (moveDirection == MoveDirection.Left)
            {
                go.moveDirection = PlatfromMoveDirection.Left;
            }
            else if (moveDirection == MoveDirection.Right)
            {
                go.moveDirection = PlatfromMoveDirection.Right;
            }
            else if (moveDirection == MoveDirection.Up)
            {
                go.moveDirection = PlatfromMoveDirection.Up;
            }
            else if (moveDirection == MoveDirection.Down)
            {
                go.moveDirection = PlatfromMoveDirection.Down;
            }


            go.transform.parent = transform;
            // Each copy is placed on the spawner and left inactive until OnEnable.
            go.transform.position = this.transform.position;
            go.gameObject.SetActive(false);
            enemyList.Add(go);
        }
        MainGameManager.instance.AddEnemyToList(gameObject);
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        AwakeObjectsFirst();
    }
    void OnDisable()
    {
        StopAllCoroutines();

        int count = enemyList.Count;

        for (int i = 0; i < count; i++)
        {
            RepeatingPlatforms enemy = enemyList[i];

            // Platforms not active in the hierarchy are moved one unit above the spawner and
            // switched off themselves, so OnEnable treats them as free.
            if (!enemy.gameObject.activeInHierarchy)
            {
                enemy.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 1, 0);
                enemy.gameObject.SetActive(false);
            }
        }
    }


    void AwakeObjectsFirst()
    {
        int count = enemyList.Count;

        for (int i = 0; i < count; i++)
        {
            RepeatingPlatforms enemy = enemyList[i];

            // Platforms that are already active are left alone; only free ones are placed and
            // switched on.
            if (!enemy.gameObject.activeInHierarchy)
            {
                if (moveDirection == MoveDirection.Up)
                {
                    // The spacing is NumberOfEnemies per step rather than a distance: with 3
                    // platforms moving Up they start at y offsets 0, 3 and 6. Left and Right leave
                    // the position wherever it was.
                    enemy.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + NumberOfEnemies * i, 0);
                }
                else if (moveDirection == MoveDirection.Down)
                {
                    enemy.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - NumberOfEnemies * i, 0);
                }
                enemy.gameObject.SetActive(true);
            }
        }
        StartCoroutine(AwakeObjects());
    }


    IEnumerator AwakeObjects()
    {

        // Loops until the spawner goes inactive. Unity also stops a component's coroutines when
        // its object is deactivated.
        while (this.gameObject.activeInHierarchy)
        {
            int count = enemyList.Count;

            for (int i = 0; i < count; i++)
            {
                RepeatingPlatforms enemy = enemyList[i];

                if (!enemy.gameObject.activeInHierarchy)
                {
                    // The wait sits inside the loop, so several free platforms come back one at a
                    // time, spawnDelay apart.
                    yield return new WaitForSeconds(spawnDelay);

                    if (moveDirection == MoveDirection.Up)
                    {
                        enemy.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 1, 0);
                    }
                    else if (moveDirection == MoveDirection.Down)
                    {
                        enemy.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 1, 0);
                    }
                    enemy.gameObject.SetActive(true);
                }
            }

            // Yielding on each pass keeps the loop from spinning within a single frame when no
            // platform is free.
            yield return new WaitForEndOfFrame();
        }
    }


    private void OnDrawGizmos()
    {
        // SpawnLocation is read only here, to offset the editor icon. Gizmos.DrawIcon looks that
        // icon up by this object's name.
        Vector3 pos = new Vector3(transform.position.x + SpawnLocation.x, transform.position.y + SpawnLocation.y, transform.position.z);

        Gizmos.DrawIcon(pos, transform.name, true);
    }

}
