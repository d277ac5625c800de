/*
 * Holds scene-wide lists of enemies, projectiles and power-up platforms, which other objects fill
 * as they register, and toggles pause. The lists are emptied when this component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainGameManager : MonoBehaviour
{
    public List<GameObject> AllEnemies = new List<GameObject>();
    public List<GameObject> AllProjectiles = new List<GameObject>();
    public List<GameObject> AllPowerUpsPlatforms = new List<GameObject>();

    public Rect SpawnBounds;

    public bool Paused;

    public static MainGameManager instance;


    void Awake()
    {
        Paused = false;
        // Each Awake overwrites the static reference, so the most recently awakened manager
        // becomes the one others register with.
        instance = this;
        Application.targetFrameRate = 60;
    }


    void OnDisable()
    {
        AllEnemies.Clear();
        AllPowerUpsPlatforms.Clear();
        AllProjectiles.Clear();
    }

    //called by other objects to add themselves to the list
    public void AddEnemyToList(GameObject enemy)
    {
        AllEnemies.Add(enemy);
    }

    public void AddProjectileToList(GameObject projectile)
    {
        AllProjectiles.Add(projectile);
    }

    public void AddPowerUpPlatformsToList(GameObject powerPlatform)
    {
        AllPowerUpsPlatforms.Add(powerPlatform);
    }


    public void PauseGame()
    {
        if (!Paused)
        {
            // With timeScale at 0, Time.deltaTime-based movement and WaitForSeconds delays stop.
            // The second call restores timeScale to 1.
            Time.timeScale = 0;
            Paused = true;
        }
        else
        {
            Time.timeScale = 1;
            Paused = false;
        }

    }



}
