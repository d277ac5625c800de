/*
 * A spike strip that a parent tile builds out of copies of itself and then leaves inactive for
 * MainGameManager to enable later. Timer tiles switch the Animator's State integer between 1 and 0
 * in a loop, optionally in opposite phase. Other tiles fire once when an object tagged
 * FallingTrigger is above them, then rearm. Sounds go through BetterSoundManager.
 */
using UnityEngine;
using System.Collections;

public class SpikeTile : MonoBehaviour {

    private Animator anim;
    private SpriteRenderer _spriteRenderer;

    public bool isParentTile;
    public bool OnTimer;
    public bool offSetTimer;
    public float SpikeTimmer;
    public SpikeTile _spikeTile;
    public int numberOfTiles = 1;
    public AudioClip spikeFx;

    private bool activated;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        // Only the parent caches the SpriteRenderer, which is why the visibility checks below test
        // isParentTile first. Each copy is set as non-parent before its own Start runs, so copies
        // never spawn more copies.
        if (isParentTile)
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        float spacing = _spriteRenderer.bounds.size.x;
        for (int i = 0; i < numberOfTiles; i++)
        {
            // Copies are spaced by the width of the parent's sprite. With width 1 and
            // numberOfTiles 3, the offsets are 0, 1 and 2, so the first copy sits on the parent.
            float offset = spacing * i;
            SpikeTile tile = Instantiate(_spikeTile);
            tile.isParentTile = false;
            tile.transform.parent = transform;
                if (transform.localScale.y == 1)
                {
                }
                else
                {
                    tile.transform.localScale = new Vector3(transform.localScale.x, 1, 0);
                }
                
                // A rotated parent lays its copies upward along y and leaves them unrotated;
                // otherwise they run along x.
                if (transform.localRotation.z != 0)
                {
                    tile.transform.position = new Vector2(transform.position.x, transform.position.y + offset);
                    tile.transform.rotation = Quaternion.identity;
                }
                else
                {
                    tile.transform.position = new Vector2(transform.position.x + offset, transform.position.y);
                }

                if (OnTimer)
                {
                    if (offSetTimer)
                    {
                        tile.offSetTimer = true;
                    }
                    tile.OnTimer = true;
                    tile.SpikeTimmer = SpikeTimmer;
                }
            }
        // Registering the parent and then deactivating it also hides every copy, since the copies
        // are its children.
        MainGameManager.instance.AddPowerUpPlatformsToList(gameObject);
        gameObject.SetActive(false);
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Timer tiles ignore triggers. The activated flag blocks a second start while a reset is
        // running, and the trigger must be above the tile's centre.
        if (!OnTimer)
        {
            if (col.gameObject.tag == "FallingTrigger")
            {
                if (!activated)
                {
                    if (col.transform.position.y > transform.position.y)
                    {
                        activated = true;
                        StartCoroutine(SpikeTileReset());
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        if (OnTimer)
        {
            StartCoroutine(SpikeTileTimer());
        }
        else
        {
            anim.SetInteger("State", 0);
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
        activated = false;
    }

    /// <summary>
    /// With a 0.4 s wait before and after the State change, a triggered tile fires 0.4 s after
    /// contact and is back at rest 0.8 s after contact.
    /// </summary>
    IEnumerator SpikeTileReset()
    {
        yield return new WaitForSeconds(0.4f);
        BetterSoundManager.instance.PlaySoundFx(spikeFx);
        anim.SetInteger("State", 1);
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("State", 0);
        activated = false;
    }

    /// <summary>
    /// Each pass lasts two SpikeTimmer waits plus a frame. With SpikeTimmer 1, a normal tile holds
    /// State 1 from about 1 s to 2 s, then 0 until the next pass. An offset tile sets 0 at 1 s and
    /// 1 at 2 s, and keeps it through the next wait, so the two kinds alternate. Only a visible
    /// parent plays the sound, so a strip makes one sound per change.
    /// </summary>
    IEnumerator SpikeTileTimer()
    {
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(SpikeTimmer);
            if (!offSetTimer)
            {
                if (isParentTile && _spriteRenderer.isVisible)
                {
                    BetterSoundManager.instance.PlaySoundFx(spikeFx);
                }
                anim.SetInteger("State", 1);
                yield return new WaitForSeconds(SpikeTimmer);
                anim.SetInteger("State", 0);
                activated = false;
            }
            else
            {
                anim.SetInteger("State", 0);
                yield return new WaitForSeconds(SpikeTimmer);
                if (isParentTile && _spriteRenderer.isVisible)
                {
                    BetterSoundManager.instance.PlaySoundFx(spikeFx);
                }
                anim.SetInteger("State", 1);
                activated = false;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    //print gizmos
    void OnDrawGizmos()
	{
        Gizmos.color = Color.red;
        float spacing = GetComponent<SpriteRenderer>().bounds.size.x;
        // The icons mark the row's far end and a point near its middle, 0.65 below the tile, each
        // pulled back by about one tile width.
        Vector3 Realpos = new Vector3(transform.position.x + spacing * numberOfTiles, transform.position.y - 0.65f, transform.position.z);
        Vector3 FakePos = new Vector3(transform.position.x + 0.3f + (spacing * numberOfTiles) / 2, transform.position.y - 0.65f, transform.position.z);
            Gizmos.DrawIcon(Realpos - new Vector3(spacing / 1.009f, 0, 0), "SpikeTileGizmo", true);
            Gizmos.DrawIcon(FakePos - new Vector3(spacing / 1.009f, 0, 0), "SpikeTileGizmo", true);
    }
}
