/*
 * A spiked crusher that drops to a set point over and over, shakes the camera on impact and rises
 * back. Awake fixes the start and target positions and lays out a row of spike children. Start
 * registers the object with MainGameManager and deactivates it. Each enable starts MoveDown, and
 * MoveDown and MoveUp then start each other until a disable stops them and puts the wall back at
 * its start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SpikeWalls : MonoBehaviour {

    public AudioClip SmashFx;
    public GameObject Spike;

    public Vector3 PositionToMoveTo = Vector3.zero;
    private Vector3 GlobalPositionToMoveTo = Vector3.zero;
    float NumberOfSpikes;
    public float MasterSpeed = 2;
    public float WaitTime = 1;
    private SpriteRenderer _SpriteRenderer;
    private BoxCollider2D _BoxCollider2D;
    private Vector3 StartingPosition;
    private Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake _proCamera2DShake;

    void Awake()
    {
        _SpriteRenderer = GetComponent<SpriteRenderer>();
        _BoxCollider2D = GetComponent<BoxCollider2D>();
        _proCamera2DShake = GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
        StartingPosition = transform.position;
        // The editor offset is raised by the sprite height divided by 1.8, then added to the start
        // position with z dropped. The global target is therefore fixed at Awake, and later
        // changes to the field do not move it.
        PositionToMoveTo = new Vector3(PositionToMoveTo.x, PositionToMoveTo.y + (_SpriteRenderer.size.y / 1.8f), 1);
        GlobalPositionToMoveTo = new Vector3(PositionToMoveTo.x, PositionToMoveTo.y, 0) + transform.position;
        NumberOfSpikes = _SpriteRenderer.size.x;
        // Places one spike per unit of sprite width, centred: width 4 gives local x of -1.5, -0.5,
        // 0.5 and 1.5. A fractional width such as 3.5 still gives 4 spikes, because the loop
        // compares against the float.
        for (int i = 0; i < NumberOfSpikes; i++) {
            float offset = i;
            GameObject spike = Instantiate(Spike);
            spike.transform.parent = transform;
            spike.transform.localPosition = new Vector3(offset - NumberOfSpikes / 2 + 0.5f, -_SpriteRenderer.size.y/1.85f, 1);
        }
    }


    void Start()
    {
        MainGameManager.instance.AddPowerUpPlatformsToList(gameObject);
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        StartCoroutine(MoveDown(gameObject, MasterSpeed));
    }

    void OnDisable()
    {
        StopAllCoroutines();
        transform.position = StartingPosition;
    }

    void ShakeTheScreen()
    {
        if (_SpriteRenderer.isVisible)
        {
            _proCamera2DShake.Shake(0);
            BetterSoundManager.instance.PlaySoundFx(SmashFx);
        }
    }

    IEnumerator MoveDown(GameObject objectToMove, float speed)
    {
        yield return new WaitForSeconds(WaitTime);
        // MoveTowards lands exactly on the target, so this inequality loop ends. The descent
        // starts after WaitTime seconds and runs at MasterSpeed units per second.
        while (objectToMove.transform.position != GlobalPositionToMoveTo)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, GlobalPositionToMoveTo, speed * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }
        // The camera shake and the smash sound only play while the wall is visible.
        ShakeTheScreen();
        StartCoroutine(MoveUp(gameObject, MasterSpeed));
    }

    IEnumerator MoveUp(GameObject objectToMove, float speed)
    {
        // The return waits 1 s and climbs at a fixed 4 units per second, whatever MasterSpeed is.
        yield return new WaitForSeconds(1);
        while (objectToMove.transform.position != StartingPosition)
        {
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, StartingPosition, 4 * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(MoveDown(gameObject, MasterSpeed));
    }
    //print gizmos
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        float sphereSize = 1;
        //offsets from topcorner
        Vector3 Realpos = Application.isPlaying ? new Vector3(GlobalPositionToMoveTo.x , GlobalPositionToMoveTo.y - (_SpriteRenderer.size.y / 1.8f), 1) : PositionToMoveTo + transform.position;
        Gizmos.DrawLine(Realpos - Vector3.up * sphereSize, Realpos + Vector3.up * sphereSize);
        Gizmos.DrawLine(Realpos - Vector3.left * sphereSize, Realpos + Vector3.left * sphereSize);
    }
}
