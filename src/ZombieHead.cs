/*
 * A flying minion that appears and then homes in on the player. Each enable starts ZombieAppear,
 * which faces the player, shows the sprite and plays state 0, then after 0.3 s sets isActive and
 * switches to state 1. Only while isActive does Update fly it along the normalized direction to
 * the player at flySpeed. Disabling clears isActive and hides the sprite, so the next enable
 * replays the appearance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieHead : MonoBehaviour {

    public AudioClip AppearFx;

    public bool isActive;
    public bool WasSpawned;
    private Animator anim;
    private SpriteRenderer _spriteRenderer;
    Player _player;
    Vector2 velocity;
    Vector2 direction;
    bool chase;

    public float flySpeed;


    private void Awake() 
    {
        anim = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer> ();
        _spriteRenderer.enabled = false;
        _player = FindObjectOfType<Player>();
    }

    private void OnEnable() 
    {
        StartCoroutine (ZombieAppear());
    }

    void SetActive (bool active)
    {
        isActive = active;
    }

    void OnDisable() 
    {
        isActive = false;
        _spriteRenderer.enabled = false;
    }

    void FacePlayer()
    {
        if (_player.transform.position.x < transform.position.x)
        {
            _spriteRenderer.flipX = false;
        } 
        else if (_player.transform.position.x > transform.position.x)
        {
            _spriteRenderer.flipX = true;
        }
    }

    IEnumerator ZombieAppear ()
    {
        FacePlayer();
        _spriteRenderer.enabled = true;
        anim.SetInteger("State", 0);
        yield return new WaitForSeconds (0.3f);
        isActive = true;
        anim.SetInteger("State", 1);
    }

    // Update is called once per frame
    void Update () 
    {
        if (isActive) 
        {
            FacePlayer();
            direction = ((Vector2)(_player.transform.position - transform.position)).normalized;
            // localScale.x multiplies the velocity, so a scale of -1 would send it away from the
            // player; the boss spawns heads at scale 1.
            velocity = transform.localScale.x * direction * flySpeed;
            transform.Translate (velocity*Time.deltaTime);
        }
    }
}
