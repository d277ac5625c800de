/*
 * Builds a vertical chain of link sprites under this object and steps it through a list of
 * waypoints. Awake clones ChainLink SizeOfRadius times, turns the positionList offsets into
 * positions and collects each link's Animator. Each time the object is enabled, a coroutine holds
 * every link in animator State 1 for 1.4 seconds. It then plays the laser sound and returns the
 * links to State 0. LightningController enables and disables the bolt and moves it using
 * ChangePositionsZ.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LightningBolt : MonoBehaviour {

    public AudioClip LaserFx;
    public Vector3[] positionList;
    Vector3[] globalWaypoints;
    public GameObject ChainLink;
    public int SizeOfRadius;
    List<GameObject> boltsList = new List<GameObject>();
    public bool playSound;

    private List<Animator> AnimatorList = new List<Animator>();
    public float padding = 0.28f;
    float sizeOfSprite;
    Animator anim;
    int nextPosInList = 1;

    public bool drawColorGizmo;
    public int myColor = 1;

    void Awake()
    {
        if (SizeOfRadius > 0)
        {

            sizeOfSprite = ChainLink.GetComponent<SpriteRenderer>().bounds.size.y;
            for (int i = 0; i < SizeOfRadius; i++)
            {

                if (i != SizeOfRadius)
                {
                    // Each link sits one sprite height minus padding below the previous one, so
                    // neighbouring links overlap. With a sprite height of 1 and padding of 0.28,
                    // the links sit at 0, -0.72 and -1.44.
                    float offSet = (sizeOfSprite - padding) * i;
                    GameObject link = Instantiate(ChainLink);
                    link.transform.parent = gameObject.transform;
                    link.transform.localPosition = new Vector2(0, -offSet);
                    link.SetActive(true);
                    boltsList.Add(link);
                }
            }
        }
        // The waypoints are offsets added to the starting localPosition. They therefore live in
        // the parent's space, the same space as the localPosition that LightningController
        // assigns.
        globalWaypoints = new Vector3[positionList.Length];
        for (int j = 0; j < positionList.Length; j++)
        {
            globalWaypoints[j] = positionList[j] + transform.localPosition;
        }

        for (int i = 0; i < boltsList.Count; i++)
        {
            GameObject link = boltsList[i];
            anim = link.GetComponent<Animator>();
            AnimatorList.Add(anim);
        }


    }


    public void Damage()
    {

    }


    private void OnEnable()
    {
        StartCoroutine(AnimationSet());
    }

    void OnDisable()
    {
    }

    IEnumerator AnimationSet()
    {

        // This coroutine starts from OnEnable, so every activation by LightningController replays
        // the charge, the sound and the reset.
        for (int m = 0; m < AnimatorList.Count; m++)
        {
            AnimatorList[m].SetInteger("State", 1);
        }
        yield return new WaitForSeconds(1.4f);
        BetterSoundManager.instance.PlaySoundFx(LaserFx);
        for (int m = 0; m < AnimatorList.Count; m++)
        {
            AnimatorList[m].SetInteger("State", 0);
        }

    }


    /// <summary>
    /// Returns the waypoint at the cursor, then advances it. The cursor starts at 1, so index 0
    /// comes back only after the last waypoint; with no waypoint there the bolt stays put.
    /// </summary>
    public Vector3 ChangePositionsZ(int nextPos){

       Vector3 newPos = transform.localPosition;
       if (nextPosInList < globalWaypoints.Length)
           newPos = globalWaypoints[nextPosInList];
       

        nextPosInList++;

        // With three waypoints the cursor moves 1 → 2 → 3, and 3 resets to 0. Successive calls
        // therefore return the waypoints at indices 1, 2, 0, 1 and so on.
        if (nextPosInList >= positionList.Length)
        {
            nextPosInList = 0;
        }
        

        return newPos;
    

    }


    void OnDrawGizmos()
    {
        if (drawColorGizmo && positionList != null)
        {
            // myColor values 1 to 4 pick red, yellow, magenta and green. Any other value keeps the
            // previous _color, which starts as the default all-zero colour.
            if (myColor == 1)
            {
                _color = Color.red;

            }
            else if (myColor == 2)
            {
                _color = Color.yellow;
            }
            else if (myColor == 3)
            {
                _color = Color.magenta;
            }
            else if (myColor == 4)
            {
                _color = Color.green;
            }
            Gizmos.color = _color;

            float size = .3f;

            for (int i = 0; i < positionList.Length; i++)
            {
                // globalWaypoints only exists once Awake has run. In the editor the markers are
                // therefore computed from positionList and the world position.
                Vector3 globalWaypointPos = (Application.isPlaying) ? globalWaypoints[i] : positionList[i] + transform.position;
                Gizmos.DrawLine(globalWaypointPos - Vector3.up * size, globalWaypointPos + Vector3.up * size);
                Gizmos.DrawLine(globalWaypointPos - Vector3.left * size, globalWaypointPos + Vector3.left * size);
            }
        }
        
    }

    Color _color;
}
