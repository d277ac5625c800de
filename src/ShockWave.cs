/*
 * A short-lived hit area that disables itself 0.2 s after each enable. It also disables itself at
 * once after sending a ShockWave message to a Player it touches.
 */
using UnityEngine;
using System.Collections;

public class ShockWave : MonoBehaviour {
    void Start ()
    {
       
    }

    void OnEnable()
    {
        StartCoroutine(RunCoolDown());
    }

    IEnumerator RunCoolDown()
    {
        yield return new WaitForSeconds(0.2f);
        this.gameObject.SetActive(false);
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.SendMessageUpwards("ShockWave");
            this.gameObject.SetActive(false);
        }
    }
}
