using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;



public class YaxisTrigger : MonoBehaviour
{
    // Determines if camera follows the y axis
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Each entry by the player flips vertical follow. Entering twice restores the previous
    /// setting, so the zone acts as a toggle rather than an on/off region.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Toggle if camera follows y-axis
            if (ProCamera2D.Instance.FollowVertical)
            {
                ProCamera2D.Instance.FollowVertical = false;
            }
            else
            {
                ProCamera2D.Instance.FollowVertical = true;
            }
        }
    }


}
