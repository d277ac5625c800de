/*
 * Builds a rolling strip from sizeOfPlatfrom copies of RollingChild placed side by side, and
 * pushes the player sideways when OnPlatfrom is called. Start spawns and parents the pieces,
 * stretches the box collider over them, registers the object with MainGameManager and then
 * disables it. Every later OnEnable sets each piece's Animator "State" by its place in the strip.
 * A "Player"-tagged collider leaving the trigger clears the player's onMovingTile flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class RollingTiles : MonoBehaviour
{
    BoxCollider2D _boxCollider2D;
   
    public enum MoveDirection
    {
        None,
        Left,
        Right
    }
    /// <summary>
    /// Animators of the spawned pieces in spawn order, so index 0 is the leftmost piece.
    /// </summary>
    public List<Animator> AllLinks = new List<Animator>();
    public GameObject RollingChild;
    public int sizeOfPlatfrom = 3;

    public MoveDirection moveDirection;
    Player _player;
    /// <summary>
    /// Set when the pieces are mirrored for Right; it swaps the end-piece states in OnEnable.
    /// </summary>
    bool fliped;
    bool once;
    private void Awake()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _player = FindObjectOfType<Player>();
     
    }
    // Start is called before the first frame update
    void Start()
    {


        // One piece's width is the step between pieces; with a width of 0.64, three pieces sit at
        // offsets 0, 0.64 and 1.28.
        float spriteSize = RollingChild.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

        for (int i = 0; i < sizeOfPlatfrom; i++)
        {
            float xOffset = spriteSize * i;

            GameObject child = Instantiate(RollingChild);
            Animator anim = child.GetComponent<Animator>();



            child.transform.position = new Vector2(transform.position.x + xOffset, transform.position.y);
            child.transform.parent = transform;


            SpriteRenderer _spriteRenderer = child.GetComponent<SpriteRenderer>();

            // Only Right tints and mirrors the pieces; Left and None leave them as spawned.
            if (moveDirection == MoveDirection.Right)
            {
                _spriteRenderer.material.color = new Color(3, 0.8f, 2, 1);
                _spriteRenderer.flipX = true;
                fliped = true;
            }

           
            AllLinks.Add(anim);






        }

        // Width is the pre-resize bounds width times the piece count. The offset centres it on the
        // strip: with width 0.64 and 3 pieces, offset.x = 0.64 * 2 / 2 = 0.64, halfway between the
        // first and last piece centres.
        Vector3 colliderSize = new Vector3(_boxCollider2D.bounds.size.x * sizeOfPlatfrom, _boxCollider2D.bounds.size.y, 0);

        _boxCollider2D.size = colliderSize;
        _boxCollider2D.offset = new Vector2((spriteSize * (sizeOfPlatfrom - 1))/2, _boxCollider2D.offset.y);

    

        MainGameManager.instance.AddPowerUpPlatformsToList(this.gameObject);
        // On the first enable, OnEnable ran before Start while AllLinks was empty, so animator
        // states are only set on enables after this point.
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// The first piece gets state 1 and the last gets 2, or the reverse when fliped; middle pieces
    /// get 0. With one piece, index 0 takes the first branch.
    /// </summary>
    private void OnEnable()
    {

        for (int i = 0; i < AllLinks.Count; i++)
        {
            Animator anim = AllLinks[i];

            if (i == 0)
            {
                if(fliped)
                    anim.SetInteger("State", 2);
                else
                    anim.SetInteger("State", 1);
            }
            else if(i == sizeOfPlatfrom - 1)
            {
                if (fliped)
                    anim.SetInteger("State", 1);
                else
                    anim.SetInteger("State", 2);
            }
            else
            {
                anim.SetInteger("State", 0);
            }

        }
    }

    /// <summary>
    /// Sets a fixed horizontal player velocity of ±5; None only sets onMovingTile.
    /// </summary>
    public void OnPlatfrom()
    {
        _player.onMovingTile = true;

        if (moveDirection == MoveDirection.Left)
        {
            _player.velocity.x = -5f;
        }
        else if(moveDirection == MoveDirection.Right)
        {
            _player.velocity.x = 5f;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            _player.onMovingTile = false;
        }
    }



    /// <summary>
    /// Draws two icons, one near the end of the strip and one near its middle, taking 0.64 as the
    /// piece width.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        float size = .64f;

        float spawnOffset = 0.3f;

        Vector3 boardOffset = new Vector3(transform.position.x + (size * sizeOfPlatfrom), transform.position.y, transform.position.z);

        // On the Z axis I put transform.position.z because in my case my
        // 2D object is at this depth, so the icon will be drawn at the same
        // depth
        Vector3 positionOfIcon = new Vector3(transform.position.x + spawnOffset + (size * sizeOfPlatfrom / 2), transform.position.y, transform.position.z);



        Gizmos.DrawIcon(boardOffset - new Vector3(size / 1.009f, 0, 0), "SpikeTileGizmo", true);
        Gizmos.DrawIcon(positionOfIcon - new Vector3(size / 1.009f, 0, 0), "SpikeTileGizmo", true);
    }
}
