using UnityEngine;

/// <summary>
/// Flies along transform.right while a sine wave offsets it on axis. It deactivates once it has
/// been seen, is off screen and is more than 12 units from the player.
/// </summary>
public class SMC_Ghost : MonoBehaviour
{

    private Animator anim;
    Vector3 axis;
    Vector3 pos;

    public float MoveSpeed = 5f;
    bool isActive = true;

    public float frequency = 20f; // Speed of sine movement
    public float magnitude = 0.5f; // Size of sine movement
    private float elapsedTime;

    SpriteRenderer _spriteRenderer;

    bool wasSeen;

    GameObject player;


    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        anim = gameObject.GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // Captured once, so later rotation does not change the wave axis.
        axis = transform.up;   // May or may not be the axis you want
    }

    void ChildWasDestroyed()
    {
    }

    void FacePlayer()
    {
        // Equal x positions leave the facing unchanged.
        if (player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (player.transform.position.x > transform.position.x)
        {

            transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void OnEnable()
    {
        anim.SetInteger("State", 0);
        // The base point is reset from the current position on every enable.
        pos = transform.position;
        isActive = true;
    }

    private void OnDisable()
    {
        wasSeen = false;
        isActive = false;
        elapsedTime = 0;
        pos = Vector2.zero;
    }


    private void SetActive(bool active)
    {
        isActive = active;
    }

    void OnBecameVisible()
    {

        wasSeen = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(!PauseManager.instance.gameIsPaused)
        {


            #region Variables
            float deltaTime = Time.deltaTime;



            if (isActive)
            {
                if (!_spriteRenderer.isVisible && wasSeen)
                {

                    float distance = Vector3.Distance(transform.localPosition, player.transform.position);
                    if (distance > 12)
                    {
                        gameObject.SetActive(false);
                        return;
                    }

                }


                // Phase advances 0.015 per 0.018 s. With frequency 20 that is 0.3 rad, so one full
                // wave takes about 0.38 s with an amplitude of magnitude.
                elapsedTime += 0.015f * deltaTime / 0.018f;

                #region movement
                    // localScale.x of 1 moves along -right at MoveSpeed units per second.
                    pos -= transform.right * deltaTime * (transform.localScale.x * MoveSpeed);
                    // The wave is added to the base point rather than to pos, so it never
                    // accumulates.
                    transform.position = pos + axis * Mathf.Sin(elapsedTime * frequency) * magnitude;

                #endregion

            }

            #endregion

        }
    }
}
