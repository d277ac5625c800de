/*
 * Moves a crawler along the edges of level geometry, one step per frame. Each Update, EdgeRay
 * casts a 2-unit ray toward the surface the crawler is holding, chosen from currentDirection, and
 * turns the sprite to match. A hit means the surface continues, so the body moves along its local
 * x axis. A miss means it has passed a corner, so SetDirectionState advances the direction and
 * shifts the body round that corner.
 */
using UnityEngine;


public class WallCrawler : MonoBehaviour {

    public LayerMask collisionMask;

    /// <summary>
    /// Holds a Direction value as an int. SetDirectionState cycles it through Down, Left, Up, Right
    /// and back, and EdgeRay reads it to pick the probe ray and the sprite rotation.
    /// </summary>
    private int currentDirection;

    public enum Direction
    {
        Left,
        Right,
        Up,
        Down
    };

    public float speed = 1;

    /// <summary>
    /// Only the x part is ever set. Translate applies it in local space, so the sprite's rotation
    /// turns it along whichever surface is being crawled.
    /// </summary>
    public Vector3 velocity = new Vector3(0,0,0);

    // Initialize this to Down
    void Start() {      
        
        currentDirection = (int)Direction.Down;

    }

    // Methods to control damage enemy functions
    public void Damage(float dmg) {       

    }

    /// <summary>
    /// Deactivates this object, which also hides all of its children.
    /// </summary>
    public void ChildWasDestroyed()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs when the probe ray finds nothing. Each branch steps to the next direction and shifts
    /// the body 0.35 units, scaled by localScale.x on the x axis, so it wraps round the corner. The
    /// z position is forced to 1 every time.
    /// </summary>
    void SetDirectionState()
    {   

        // DOWN to LEFT
        if(currentDirection == (int)Direction.Down)
        {
            currentDirection = (int)Direction.Left;

            transform.position = new Vector3(transform.position.x, transform.position.y - 0.35f, 1.0f);
        }
        // LEFT to UP
        else if (currentDirection == (int)Direction.Left)
        {
            currentDirection = (int)Direction.Up;

            transform.position = new Vector3(transform.position.x + transform.localScale.x * 0.35f, transform.position.y, 1.0f);
        }
        // Up to right
        else if (currentDirection == (int)Direction.Up)
        {
            currentDirection = (int)Direction.Right;

            transform.position = new Vector3(transform.position.x, transform.position.y + 0.35f, 1.0f);
        }
        // RIGHT back to DOWN
        else if (currentDirection == (int)Direction.Right)
        {      
            currentDirection = (int)Direction.Down;

            transform.position = new Vector3(transform.position.x - transform.localScale.x * 0.35f, transform.position.y, 1.0f);
        }
    }

    void EdgeRay()
    {
        float length = 2.0f;
        var pos = new Vector2(transform.position.x, transform.position.y);

        // Raycast from the y position of the object passed in       
        RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.down, length, collisionMask);
        
        Vector2 dir = Vector2.zero;

        switch (currentDirection)
        {
            case (int)Direction.Left:
                dir = new Vector2(transform.localScale.x, 0.0f);
                transform.localRotation = Quaternion.AngleAxis(-transform.localScale.x * 90, Vector3.back);
                hit = Physics2D.Raycast(pos, dir, length, collisionMask);
                Debug.DrawRay(pos, dir * length, Color.red);
                break;

            case (int)Direction.Right:
                dir = new Vector2(-transform.localScale.x, 0.0f);
                transform.localRotation = Quaternion.AngleAxis(-transform.localScale.x * 90, Vector3.forward);
                hit = Physics2D.Raycast(pos, dir, length, collisionMask);
                Debug.DrawRay(pos, dir * length, Color.blue);
                break;

            case (int)Direction.Up:
                transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                hit = Physics2D.Raycast(pos, Vector2.up, length, collisionMask);
                Debug.DrawRay(pos, Vector2.up * length, Color.yellow);
                break;

            case (int)Direction.Down:
                transform.localRotation = Quaternion.AngleAxis(0, Vector3.down);
                hit = Physics2D.Raycast(pos, Vector2.down, length, collisionMask);
                Debug.DrawRay(pos, Vector2.down * length, Color.green);
                break;
        }

            // If it hits something...
            if (hit)
            {             

                // Move
                float deltaTime = Time.deltaTime;

                // With speed 1 and a localScale.x of 1 this gives -1 local x per second before the
                // deltaTime scaling below; a mirrored scale of -1 reverses the crawl.
                velocity.x = -transform.localScale.x * speed;
                velocity.y = 0.0f;

                transform.Translate(velocity * deltaTime);

            }
            else
            {
               // Change position
               SetDirectionState();
            }
        }
    
    // Update is called once per frame
    void Update() {

        EdgeRay();

    }
}
