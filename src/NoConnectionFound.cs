/*
 * MoveToCenter puts this popup at its parent's origin; the OK handler rescales and hides it.
 */
using UnityEngine;

public class NoConnectionFound : MonoBehaviour
{
    void Start()
    {

    }

    public void MoveToCenter()
    {
        transform.localPosition = Vector3.zero;
    }

    public void OkButonPressed()
    {
        transform.localScale = new Vector3(0, 800, 0);
        this.gameObject.SetActive(false);
    }
}
