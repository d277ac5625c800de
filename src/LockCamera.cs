/*
 * Forces the attached camera's orthographic size back to a fixed value on every frame where it
 * differs.
 */
using UnityEngine;



public class LockCamera : MonoBehaviour
{
    private Camera cam;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        if (cam.orthographicSize != 5.76f)
        {
            cam.orthographicSize = 5.76f;
        }
    }


}
