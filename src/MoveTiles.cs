/*
 * Moves this object up by PositonToMoveTo from where it sat at Awake, holds for waitTime, then
 * returns to that start eight times faster; StopAcid does the same downward. MoveAcid and StopAcid
 * only launch MoveOverSpeed, which chains into MoveToStart. All of the motion runs in coroutines
 * owned by this component.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
//This class moves the object that attach to it from its current location to the target, assigned in the inspector, and back again.
public class MoveTiles : MonoBehaviour
{
    private Vector3 startingPosition;
    public bool finished = false;

    public float PositonToMoveTo = 5;
    public float waitTime = 5;
    public float moveSpeed = 1;


    private void Awake()
    {
        startingPosition = transform.position;
    }

    public IEnumerator MoveAcid()
    {
        // The target keeps the start x but sets z to 0. With a start y of 2 and an offset of 5, it
        // aims for y 7.
        StartCoroutine(MoveOverSpeed(gameObject, new Vector3(startingPosition.x, startingPosition.y + PositonToMoveTo, 0), moveSpeed));
        yield return new WaitForSeconds(0);
    }

    public IEnumerator StopAcid()
    {
        StartCoroutine(MoveOverSpeed(gameObject, new Vector3(startingPosition.x, startingPosition.y - PositonToMoveTo, 0), moveSpeed));
        yield return new WaitForSeconds(0);
    }

    public IEnumerator MoveOverSpeed(GameObject objectToMove, Vector3 end, float speed)
    {
        // Vector3.MoveTowards never overshoots, so the position reaches the target exactly and the
        // loop ends.
        while (objectToMove.transform.position != end)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(waitTime);

        // The return speed is moveSpeed × 8, so the way back over the same distance takes one
        // eighth of the time.
        StartCoroutine(MoveToStart(gameObject, startingPosition, moveSpeed * 8));
    }

    public IEnumerator MoveToStart(GameObject objectToMove, Vector3 end, float speed)
    {
        while (objectToMove.transform.position != end)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(waitTime);
    }
}
