/*
 * Fires a set of LightningBolt objects in a staggered sweep. Start hides every bolt.
 * LightningAttackZ starts one coroutine per bolt that shows it briefly, and changeBoltsPosition
 * moves each bolt to its next waypoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightningController : MonoBehaviour {

    public LightningBolt[] _lightningBoltParent;

    public int numberOfBolts;
    float padding = 0.28f;

    void Start()
    {


        for (int i = 0; i < _lightningBoltParent.Length; i++)
        {

            LightningBolt bolt = _lightningBoltParent[i];
            bolt.gameObject.SetActive(false);
        }
    }
    void OnEnable () {

    }

    public void LightningAttackZ()
    {

        for (int i = 0; i < _lightningBoltParent.Length; i++)
        {

            LightningBolt bolt = _lightningBoltParent[i];
            // Bolts enter 0.04 seconds apart, so the fifth bolt (i = 4) appears after 0.16
            // seconds.
            float delay = i * .04f;
            StartCoroutine(EnableLightning(bolt, delay));
        }

    }

    IEnumerator EnableLightning(LightningBolt bolt, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Activating the bolt runs its OnEnable animation. The bolt is hidden again two seconds
        // later.
        bolt.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        bolt.gameObject.SetActive(false);
    }

    public void changeBoltsPosition()
    {
        for (int i = 0; i < _lightningBoltParent.Length; i++)
        {

            _lightningBoltParent[i].transform.localPosition = _lightningBoltParent[i].ChangePositionsZ(i);
        }
    }

}
