/*
 * Moves a hopping enemy that walks the way its x scale faces, turns around on hitting a wall, and
 * jumps again each time it lands. Each unpaused, active frame adds gravity to velocity and passes
 * velocity × deltaTime to Controller2D.Move. The collision flags from that move drive the next
 * frame's turns and jumps.
 */
using UnityEngine;

public class LittleShadow : MonoBehaviour
{
    private Controller2D _controller2D;
    private EnemyHealthManager enemyHealthScript;
    private Player _player;

    public float XaxisSpeed;
    public float walkingSpeed;

    public bool isActive = true;

    public float jumpHeight = 12;
    public float timeToJumpApex = .5f;
    private float gravity;

    private bool ReadyToAttack = true;

    public Vector3 velocity;

    void Awake()
    {
        _player = FindObjectOfType<Player>();
        _controller2D = GetComponent<Controller2D>();

        // Copied once here, so changing XaxisSpeed after Awake does not change the walk speed.
        walkingSpeed = XaxisSpeed;
        // Gravity is fixed here, independent of timeToJumpApex. With a launch speed of 12 the apex
        // comes after 12 / 24 = 0.5 s, about 3 units up.
        gravity = -24f;
    }

    void Start()
    {

    }

    void SetActive(bool active)
    {
        isActive = active;
    }

    void OnDisable()
    {
        velocity = Vector2.zero;
    }



    void FacePlayer()
    {
        if (_player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }
    }

    private void OnEnable()
    {
        FacePlayer();
    }

    void Update()
    {
        if (!PauseManager.instance.gameIsPaused && isActive)
        {
            float deltaTime = Time.deltaTime;

            if (_controller2D.collisions.left || _controller2D.collisions.right)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
            }

            // Landing re-arms the jump, so the check below fires in the same frame and the enemy
            // never rests on the ground.
            if (_controller2D.collisions.below)
            {
                ReadyToAttack = true;
                velocity.y = 0;
            }
            else if (_controller2D.collisions.above)
            {
                velocity.y = 0;
            }


            if (_controller2D.collisions.below && ReadyToAttack)
            {
                ReadyToAttack = false;
                velocity.y = jumpHeight;
            }

            velocity.y += gravity * deltaTime;
            // FacePlayer leaves scale x at ±1 and the wall flip keeps that size, so this sets only
            // the walking direction.
            velocity.x = transform.localScale.x * walkingSpeed;
            _controller2D.Move(velocity * deltaTime);
        }
    }
}
