/*
 * Builds a straight arm of chain links along +x from this object, parented to it and capped by a
 * saw. It then spins the whole arm about z by speed degrees per second while the game is unpaused,
 * and OnDisable resets the rotation.
 */
using UnityEngine;



public class OrbitSprite : MonoBehaviour
{
    public Transform ParentTransform;

    public GameObject ChainLink;
    public GameObject Saw;

    public int SizeOfRadius;

    public float speed = 3f;
    private float padding = 0.15f;

    void Awake()
    {

        if (SizeOfRadius > 0)
        {
            // The link height sets the spacing. With a height of 0.5 and SizeOfRadius 3, the links
            // sit at 0 and 0.65 and the saw at (0.5 + 0.18) × 2 = 1.36.
            float spriteHeight = ChainLink.GetComponent<SpriteRenderer>().bounds.size.y;

            for (int i = 0; i < SizeOfRadius; i++)
            {
                if (i != (SizeOfRadius - 1))
                {
                    float xOffset = (spriteHeight + padding) * i;

                    GameObject piece = Instantiate(ChainLink);
                    piece.transform.parent = this.gameObject.transform;

                    piece.transform.position = new Vector2(this.gameObject.transform.position.x + xOffset, this.gameObject.transform.position.y);
                    MainGameManager.instance.AddEnemyToList(this.gameObject);
                    this.gameObject.SetActive(false);

                }
                else
                {
                    float xOffset = (spriteHeight + padding * 1.2f) * i;

                    GameObject piece = Instantiate(Saw);
                    piece.transform.parent = this.gameObject.transform;

                    piece.transform.position = new Vector2(this.gameObject.transform.position.x + xOffset, this.gameObject.transform.position.y);
                }
            }
        }
    }

    void OnDisable()
    {
        transform.rotation = Quaternion.identity;
    }

    void Update()
    {
        if (!PauseManager.instance.gameIsPaused)
        {
            // Rotate takes degrees, so a speed of 3 makes one full turn every 120 seconds.
            transform.Rotate(0f, 0f, Time.deltaTime * speed);
        }
    }


}
