/*
 * Kills a player that touches the spike by sending SpikeDeath up the player's hierarchy, but only
 * while the spike's sprite is being rendered by some camera.
 */
using UnityEngine;

public class SpikeHazzard : MonoBehaviour {

    private SpriteRenderer _spriteRenderer;

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        if (_spriteRenderer.isVisible)
            if (col.gameObject.tag == "Player")
            {
                col.gameObject.SendMessageUpwards("SpikeDeath");
            }
    }
}
