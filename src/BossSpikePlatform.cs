using System.Collections;
using UnityEngine;

/// <summary>
/// Spike platform of DrAqula's third attack. Each enable waits DelaySpike, shakes, then thrusts
/// Distance units along direction and stays out until DrAqula hides it, which puts it back.
/// direction is the thrust with the player on the boss's left; onRightSide swaps Left and Right.
/// </summary>
public class BossSpikePlatform : MonoBehaviour
{
    public BossSpikePlatformDirection direction = BossSpikePlatformDirection.Left;
    public float Distance = 3f;
    public float Speed = 8f;

    public float DelaySpike;
    public bool onRightSide;

    Vector3 StartingPosition;
    Vector3 StartingScale;

    void Awake()
    {
        StartingPosition = transform.position;
        StartingScale = transform.localScale;
    }

    void OnEnable()
    {
        StartCoroutine(Thrust());
    }

    void OnDisable()
    {
        StopAllCoroutines();
        transform.position = StartingPosition;
        transform.localScale = StartingScale;
    }

    IEnumerator Thrust()
    {
        Vector3 move = Vector3.zero;
        BossSpikePlatformDirection way = direction;

        if (onRightSide && way == BossSpikePlatformDirection.Left)
        {
            way = BossSpikePlatformDirection.Right;
        }
        else if (onRightSide && way == BossSpikePlatformDirection.Right)
        {
            way = BossSpikePlatformDirection.Left;
        }

        if (way == BossSpikePlatformDirection.Left)
        {
            move = Vector3.left;
        }
        else if (way == BossSpikePlatformDirection.Right)
        {
            move = Vector3.right;
            // As with the other spikes, a scale x of 1 faces left.
            transform.localScale = new Vector3(-StartingScale.x, StartingScale.y, StartingScale.z);
        }
        else if (way == BossSpikePlatformDirection.Up)
        {
            move = Vector3.up;
        }
        else if (way == BossSpikePlatformDirection.Down)
        {
            move = Vector3.down;
        }

        yield return new WaitForSeconds(DelaySpike);

        for (int i = 0; i < 4; i++)
        {
            transform.position = StartingPosition + new Vector3(0.05f, 0, 0);
            yield return new WaitForSeconds(0.04f);
            transform.position = StartingPosition - new Vector3(0.05f, 0, 0);
            yield return new WaitForSeconds(0.04f);
        }
        transform.position = StartingPosition;

        Vector3 end = StartingPosition + move * Distance;
        while (transform.position != end)
        {
            transform.position = Vector3.MoveTowards(transform.position, end, Speed * Time.deltaTime);
            yield return null;
        }
    }
}
