/*
 * Shows a burning floor patch that stays opaque for 2 seconds after each enable, then fades out
 * and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFireFloor : MonoBehaviour
{
    private SpriteRenderer _spriteRenderer;

    // Use this for initialization
    void Awake ()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Damage()
    {

    }

    void OnEnable()
    {
        _spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        StartCoroutine(DisableAfterDelay());
    }

    IEnumerator DisableAfterDelay()
    {
        yield return new WaitForSeconds(2);
        float alpha = 1;
        while (alpha > 0f)
        {
            // Alpha drops by 3 per second, so the fade from 1 to 0 takes about a third of a
            // second.
            alpha -= 3 * Time.deltaTime;
            _spriteRenderer.color = new Color(1f, 1f, 1f, alpha);
            yield return new WaitForEndOfFrame();
        }
        this.gameObject.SetActive(false);
    }
}
