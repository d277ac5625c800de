/*
 * Drives a saw that crawls along surfaces: four short raycasts each frame detect walls on the
 * sides, above and below, and Update turns those hits into a velocity that follows the surface
 * around. Enabling it resets its state, starts movement after 0.2 s and deactivates it after
 * another 5 s. It also deactivates when it is more than 16 units from the player, when it is off
 * screen and over 20 units away, or when it touches the level border. Every trigger contact with
 * the player sends Damage with 20.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySaw : MonoBehaviour
{
    public AudioClip sawFx;

    public LayerMask collisionMask;
    public float speed = 3;
    public Vector2 velocity;
    public float skinWidth = .15f;

    public enum Direction
    {
        None,
        Left,
        Right,
        Up,
        Down
    }

    private Player _player;
    /// <summary>
    /// Stores a Direction value as an int, recording the side of the last surface a ray hit; it
    /// decides where the saw goes when no ray hits anything.
    /// </summary>
    public int LastDirection;
    public bool Fired;

    private bool LeftWall;
    private bool RightWAll;
    private bool UPWall;
    private bool DownWall;

    // Use this for initialization
    void Start ()
    {
        _player = FindObjectOfType<Player>();
        MainGameManager.instance.AddProjectileToList(this.gameObject);
    }

    //if object goes off screen far from the player. Set to (0,0) and disable object
    void OnBecameInvisible()
    {
        float dis = Vector3.Distance(transform.position, _player.gameObject.transform.position);
        if (dis > 20)
        {
            transform.position = Vector3.zero;
            
            this.gameObject.SetActive(false);
        }
    }

    //wait a little bit before moving
    IEnumerator turnOnSaw()
    {
        // Clearing the direction and wall flags here means a reused saw starts from the None case,
        // falling while it moves along its x scale, rather than following the path it had before.
        LastDirection = 0;
        velocity = Vector2.zero;
        RightWAll = LeftWall = UPWall = DownWall = false;
        yield return new WaitForSeconds(.2f);
        Fired = true;
        BetterSoundManager.instance.PlaySoundFx(sawFx);
        StartCoroutine(turnOffSaw());
    }

    IEnumerator turnOffSaw()
    {
        yield return new WaitForSeconds(5f);
        this.gameObject.SetActive(false);
    }

    //start saw movement
    void OnEnable()
    {
        StartCoroutine(turnOnSaw());
    }

    //stop saw movement
    void OnDisable()
    {
        Fired = false;
        // Stopping coroutines also cancels a pending turnOffSaw, so the 5 second timer restarts
        // from zero on the next enable.
        StopAllCoroutines();
    }

    private void RightRayCast()
    {
        float rayLength = skinWidth;
        Vector2 start = Vector2.zero;
        RaycastHit2D hit;
        start = new Vector2(transform.position.x, transform.position.y);
        // Each ray starts at the saw's centre and is only skinWidth long, 0.15 by default, so only
        // surfaces that close count. The horizontal rays use the x scale, so they flip with the
        // saw.
        hit = Physics2D.Raycast(start, new Vector2(+transform.localScale.x, 0), rayLength, collisionMask);
        Debug.DrawRay(start, new Vector2(+transform.localScale.x, 0) * rayLength, Color.red);
        if (hit)
        {
            LastDirection = (int)Direction.Right;
            RightWAll = true;
            LeftWall = false;
        }
        else
        {
            RightWAll = false;
        }
    }
    private void LeftRayCast()
    {
        float rayLength = skinWidth;
        Vector2 start = Vector2.zero;
        RaycastHit2D hit;
        start = new Vector2(transform.position.x, transform.position.y);
        hit = Physics2D.Raycast(start, new Vector2(-transform.localScale.x, 0), rayLength, collisionMask);
        Debug.DrawRay(start, new Vector2(-transform.localScale.x, 0) * rayLength, Color.green);
        if (hit)
        {
            LastDirection = (int)Direction.Left;
            LeftWall = true;
            RightWAll = false;
        }
        else
        {
            LeftWall = false;
        }
    }
    private void UpRayCast()
    {
        float rayLength = skinWidth;
        Vector2 start = Vector2.zero;
        RaycastHit2D hit;
        start = new Vector2(transform.position.x, transform.position.y);
        hit = Physics2D.Raycast(start, Vector2.up, rayLength, collisionMask);
        Debug.DrawRay(start, Vector2.up * rayLength, Color.yellow);
        if (hit)
        {
            LastDirection = (int)Direction.Up;
            UPWall = true;

            velocity.y = 0;
            velocity.x = -transform.localScale.x * speed;   
        }
        else
        {
            UPWall = false;
        }
    }
    private void DownRayCast()
    {
        float rayLength = skinWidth;
        Vector2 start = Vector2.zero;
        RaycastHit2D hit;
        start = new Vector2(transform.position.x, transform.position.y);
        hit = Physics2D.Raycast(start, Vector2.down, rayLength, collisionMask);
        Debug.DrawRay(start, Vector2.down * rayLength, Color.cyan);
        if (hit)
        {
            LastDirection = (int)Direction.Down;
            DownWall = true;
        }
        else
        {
            DownWall = false;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.SendMessageUpwards("Damage", 20);
        }

        //hit projectiles boarder
        if (col.gameObject.tag == "LevelBoarder")
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (!PauseManager.instance.gameIsPaused)
        {
            float deltaTime = Time.deltaTime;

            //disable if too far from the player
            float dis = Vector3.Distance(transform.position, _player.transform.position);
            if (dis > 16)
            {
                this.gameObject.SetActive(false);
            }


            //controlls saw movement
            RightRayCast();
            // The call order matters: LastDirection ends up as the last side hit in the order
            // right, left, up, down.
            LeftRayCast();
            UpRayCast();
            DownRayCast();

            //if not rayhit set defult direction
            if (!RightWAll && !LeftWall && !UPWall && !DownWall)
            {
                if (LastDirection == (int)Direction.Left)
                {
                    velocity.y = 0;
                    velocity.x = -transform.localScale.x * speed;
                }
                else if (LastDirection == (int)Direction.Right)
                {
                    velocity.y = 0;
                    velocity.x = transform.localScale.x * speed;
                }
                else if (LastDirection == (int)Direction.Up)
                {
                    velocity.y = speed;
                    velocity.x = 0;
                }
                else if (LastDirection == (int)Direction.Down)
                {
                    velocity.y = -speed;
                    velocity.x = 0;
                }
                else
                {
                    velocity.y = -10;
                    velocity.x = transform.localScale.x * speed;
                }
            }

            // Later checks override earlier ones. With x scale 1 and speed 3, the saw runs right
            // along the floor at (3, 0); meeting a right wall, that check wins and it climbs at
            // (0, 3); at the ceiling it moves left at (-3, 0); at a left wall under the ceiling it
            // goes down at (0, -3). A left wall alone has no case, so the previous velocity
            // carries on until the floor check turns it right again.
            if (DownWall)
            {
                velocity.y = 0;
                velocity.x = transform.localScale.x * speed;
            }
            if (RightWAll)
            {
                velocity.y = speed;
                velocity.x = 0;
            }
            if (UPWall)
            {

                velocity.y = 0;
                velocity.x = -transform.localScale.x * speed;

                if (LeftWall)
                {
                    velocity.y =-speed;
                    velocity.x = 0;
                }
            }

            // Until turnOnSaw sets Fired, the raycasts still update the flags but the saw does not
            // move.
            if (Fired)
            {
                transform.Translate(velocity * deltaTime);
            }
        }
    }

}
