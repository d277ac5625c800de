/*
 * Runs a charging horse attack: when enabled with ParentActive set, it plays a sound and places
 * itself 14 units to one side of a point just below the PumpkinKnight, facing the player. After
 * half a second it runs 30 units across at 8 units per second, dropping pooled lingering flames
 * behind it every 0.6 seconds. Awake must run first to build the flame pool and record the anchor
 * point. Reaching the far end deactivates the object, which ends the flame loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameHorse : MonoBehaviour
{

    public bool ParentActive;
    public AudioClip HorseFx;
    public AudioClip FireFx;
    public GameObject _lingerFlame;
    private PumpkinKnight _pumpkinKnight;
    private Vector3 StartingPos = Vector3.zero;

    private Player _player;
	// Use this for initialization
	void Awake () {
        // Seven flame instances are pooled up front so FlameSpawn can reuse them.
        PoolManager.instance.CreatePool(_lingerFlame, 7);
        _pumpkinKnight = FindObjectOfType<PumpkinKnight>();
        // Without a PumpkinKnight there is no anchor point, so the horse disables itself and
        // _player stays unset.
        if (_pumpkinKnight == null)
            this.gameObject.SetActive(false);
        else
        {
            StartingPos = new Vector3(_pumpkinKnight.transform.position.x,
                                  _pumpkinKnight.transform.position.y - .5f, 1);
        _player = FindObjectOfType<Player>();
        }
    }

    void Start()
    {

	}
    public void Damage()
    {
    }
IEnumerator HorseSpawn()
    {
        BetterSoundManager.instance.PlaySoundFx(HorseFx);
        Vector3 newPos;
        // The horse starts on the side away from the player. With the player left of the anchor,
        // it enters at x+14 and runs to x-16, and the negative scale makes it face left.
        if(_player.transform.position.x < StartingPos.x)
        {
            transform.position = new Vector3(StartingPos.x + 14, StartingPos.y, 1);
            newPos = new Vector3(StartingPos.x - 16, StartingPos.y, 0);
            transform.localScale = new Vector3(-1.2f, transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.position = new Vector3(StartingPos.x - 14, StartingPos.y, 1);
            newPos = new Vector3(StartingPos.x + 16, StartingPos.y, 0);
            transform.localScale = new Vector3(1.2f, transform.localScale.y, transform.localScale.z);
        }
        yield return new WaitForSeconds(.5f);
        StartCoroutine(FlameSpawn());
        StartCoroutine(MoveOverSpeed(gameObject, newPos, 8f));
    }
    void OnEnable()
    {
       
        // The attack starts on each enable, but only while ParentActive is set.
        if (ParentActive)
        {
            StartCoroutine(HorseSpawn());
        }

    }

    IEnumerator FlameSpawn()
    {
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(.6f);
            BetterSoundManager.instance.PlaySoundFx(FireFx);
            // The flame lands behind the horse: at scale.x 1.2 (facing right) the offset is -1.44.
            Vector2 newPos = new Vector2(transform.position.x + -transform.localScale.x * 1.2f, transform.position.y);
            PoolManager.instance.ReuseObjectWithScale(_lingerFlame, newPos, transform.rotation, new Vector2(-3, 3));
        }
    }

    public IEnumerator MoveOverSpeed(GameObject objectToMove, Vector3 end, float speed)
    {
        while (objectToMove.transform.position != end)
        {
            // MoveTowards never overshoots, so the position ends exactly at end and the loop stops
            // after about 3.75 seconds.
            objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        this.gameObject.SetActive(false);
    }
}
