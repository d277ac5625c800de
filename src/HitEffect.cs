/*
 * Hides the assigned hit effect object when the scene starts.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour
{
    public GameObject HitEffectSprite;

    void Start()
    {
        HitEffectSprite.SetActive(false);
    }

    void Update()
    {
        
    }
}
