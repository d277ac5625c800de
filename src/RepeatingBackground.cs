/*
 * Loops a scrolling ground tile: once it moves left past minus its collider width, it jumps
 * forward two widths, so two tiles leapfrog each other.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour {

    private BoxCollider2D groundCollider;

    private float groundHorizontalLength;

	void Awake () {
        groundCollider = GetComponent<BoxCollider2D>();
        groundHorizontalLength = groundCollider.size.x;
	}
	void Update () {
	    if(transform.position.x < -groundHorizontalLength)
        {
            RepositionBackground();
        }
	}

    private void RepositionBackground(){
        // With a width of 20, a tile at x = -20.5 moves to 19.5.
        Vector2 groundOffset = new Vector2(groundHorizontalLength * 2, 0);
        transform.position = (Vector2)(transform.position) + groundOffset;
    }
}
