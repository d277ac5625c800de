/*
 * Holds three of the scene's boss objects in a list, hides them all in Start and then shows the
 * first. NextBossInList activates one boss by index 0 to 2 and does nothing for any other value.
 * It never hides the currently active boss, and PumpkinBoss is never put in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossManager : MonoBehaviour {
    public GameObject GhostBoss;
    public GameObject WolfBoss;
    public GameObject ZombieBoss;
    public GameObject PumpkinBoss;
    /// <summary>
    /// Index order is fixed by Start: 0 ghost, 1 wolf, 2 zombie.
    /// </summary>
    private List<GameObject> AllBoss = new List<GameObject>();
    // Use this for initialization
    void Start() {

        AllBoss.Add(this.GhostBoss);
        AllBoss.Add(this.WolfBoss);
        AllBoss.Add(this.ZombieBoss);

        foreach (GameObject boss in AllBoss) {
            boss.gameObject.SetActive(false);
        }

        // After hiding all three, only the ghost boss is shown.
        NextBossInList(0);
    }

    
    /// <summary>
    /// Each case does the same thing for its index; an index outside 0 to 2 falls through the
    /// switch unchanged.
    /// </summary>
    public void NextBossInList(int bossNumber) {
        switch(bossNumber) {
            case 0:
                AllBoss[bossNumber].gameObject.SetActive(true);
                break;
            case 1:
                AllBoss[bossNumber].gameObject.SetActive(true);
                break;
            case 2:
                AllBoss[bossNumber].gameObject.SetActive(true);
                break;
        }
        
  
    }
}
