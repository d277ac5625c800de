/*
 * A spike that repeats a cycle while enabled: after DelayTime it plays a sound, rattles in place,
 * slides to PositionToMoveTo, and waits 1 s. It then slides back to its start, waits CoolDown, and
 * starts over. Each stage starts the next one as a new coroutine. OnDisable returns the spike to
 * its start and stops the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class sideSpike : MonoBehaviour
{
    Vector3 StartingPosition;

    public float Speed = 6f;
    public Vector3 PositionToMoveTo;
    public BoxCollider2D Trigger;

    public float CoolDown;
    public float DelayTime = 0;

    public AudioClip ShakeFX;

    private void Awake()
    {
        StartingPosition = transform.position;
        // Only the inspector x is used, as a distance scaled by localScale.x and subtracted; at x
        // = 10 with scale 1 and PositionToMoveTo.x 3 the target is x = 7, and with scale -1 it is
        // 13. z becomes 0.
        PositionToMoveTo = new Vector3(transform.position.x - (transform.localScale.x * PositionToMoveTo.x), transform.position.y, 0);
    }


    private void OnEnable()
    {
        StartCoroutine(ShakeRattle());
    }

    private void OnDisable()
    {
        transform.position = StartingPosition;
        StopAllCoroutines();
    }

    IEnumerator ShakeRattle()
    {
        yield return new WaitForSeconds(DelayTime);
        BetterSoundManager.instance.PlaySoundFx(ShakeFX);
        // Each pass moves by -0.05, +0.08 and -0.05, a net -0.02, so four passes leave the spike
        // 0.08 left of its start. The slide goes to an absolute target, and the return to the
        // start, with z forced to 0.
        for (int i = 0; i < 4; i++)
        {
            transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, 0);
            yield return new WaitForSeconds(0.06f);
            transform.position = new Vector3(transform.position.x + 0.08f, transform.position.y, 0);
            yield return new WaitForSeconds(0.06f);
            transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, 0);
        }
        yield return new WaitForSeconds(0);
        StartCoroutine(MoveOverSpeed(gameObject, PositionToMoveTo, Speed));
    }

    public IEnumerator MoveOverSpeed(GameObject objectToMove, Vector3 end, float speed)
    {
        // MoveTowards reaches the target exactly, so the != comparison does end the loop.
        while (objectToMove.transform.position != end)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1f);
        StartCoroutine(ReturnToStart(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), Speed));

    }


    public IEnumerator ReturnToStart(GameObject objectToMove, Vector3 end, float speed)
    {


        while (objectToMove.transform.position != end)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(CoolDown);
        // Restarting ShakeRattle applies DelayTime again before the next rattle.
        StartCoroutine(ShakeRattle());

    }
}
