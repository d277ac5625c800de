/*
 * A breakable tile that blows up when struck by an AttackTrigger and spreads the blast to tiles it
 * touches. The coroutine retags a blown tile DestrctionTileActive, so overlapping neighbours blow
 * in OnTriggerStay2D, become active themselves and pass the blast on. The shared
 * BetterSoundManager.PlaySoundOnce flag lets only one impact sound play per chain until the flag
 * is cleared.
 */
using UnityEngine;
using System.Collections;

public class TileDestroy : MonoBehaviour {

    private Animator _animator;
    private BoxCollider2D _boxCollider2D;
    private SpriteRenderer _spriteRenderer;
    public AudioClip impactFx;
    public AudioClip smallFx;

    public bool PlaySound;

    private AudioSource myAudio;

    void Start () {
        myAudio = GetComponent<AudioSource>();
        _animator = GetComponent<Animator>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "AttackTrigger")
        {
            if (PlaySound)
            {
                // A tile plays the hit sound only the first time it is struck.
                PlaySound = false;
                BetterSoundManager.instance.PlaySoundFx(impactFx);
            }
            _animator.SetBool("blow", true);

            StartCoroutine(DisableBoxColider());
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "DestrctionTileActive")
        {
            if (!BetterSoundManager.instance.PlaySoundOnce)
            {
                BetterSoundManager.instance.PlaySoundOnce = true;
                BetterSoundManager.instance.PlaySoundFx(impactFx);
            }
            _animator.SetBool("blow", true);
            StartCoroutine(DisableBoxColider());
        }
    }

    /// <summary>
    /// The collider goes off 0.02 s after the retag, leaving a short window in which neighbours
    /// still overlap it and see the new tag. The sprite hides at 0.32 s, and the shared sound flag
    /// clears at 0.62 s.
    /// </summary>
    IEnumerator DisableBoxColider()
    {
        gameObject.tag = "DestrctionTileActive";
        yield return new WaitForSeconds(0.02f);
        _boxCollider2D.enabled = false;
        yield return new WaitForSeconds(0.3f);
        _spriteRenderer.enabled = false;
        yield return new WaitForSeconds(0.3f);
        BetterSoundManager.instance.PlaySoundOnce = false;
    }

    /// <summary>
    /// Hides the whole tile, whereas the coroutine only turns off its collider and sprite.
    /// </summary>
    public void RemoveTile()
    {
        gameObject.SetActive(false);
    }

}
