/*
 * Adapts the level layout to the screen aspect once at startup. Awake finds the ForceCameraRatio
 * object and disables it; Start shifts the "midground" object vertically, sets a zoom on every
 * ProCamera2D room, and re-enables ForceCameraRatio only on very wide screens.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using LetterboxCamera;
using UnityEngine;

public class SetAspect : MonoBehaviour
{

    ForceCameraRatio _forceCameraRatio;
    ProCamera2DRooms _proCamera2DRooms;
    private void Awake()
    {
        _forceCameraRatio = FindObjectOfType<ForceCameraRatio>();
        _forceCameraRatio.gameObject.SetActive(false);

        _proCamera2DRooms = GetComponent<ProCamera2DRooms>();
    }

   Transform midgroundTransform;
    // Start is called before the first frame update
    void Start()
    {
        midgroundTransform = GameObject.Find("midground").transform;

        // Wide screens such as 16:9 (about 1.78) lower the midground by 0.3 and zoom each room by
        // 1.14.
        if (Camera.main.aspect >= 1.7)
        {
            midgroundTransform.position = new Vector3(midgroundTransform.position.x,midgroundTransform.position.y - 0.3f, midgroundTransform.position.z);

            for (int i = 0; i < _proCamera2DRooms.Rooms.Count; i++)
            {
                _proCamera2DRooms.Rooms[i].Zoom = true;
                _proCamera2DRooms.Rooms[i].ZoomScale = 1.14f;

            }
        }

        // At 2 or wider, the letterboxing object is turned back on. Screens from 1.5 up to 2 get
        // nothing more, and narrower ones such as 4:3 (about 1.33) raise the midground by 0.3 and
        // zoom by 1.54.
        if (Camera.main.aspect >= 2)
        {
            _forceCameraRatio.gameObject.SetActive(true);
        }
        else if(Camera.main.aspect >= 1.5)
        {

        }
        else
        {
            midgroundTransform.position = new Vector3(midgroundTransform.position.x, midgroundTransform.position.y + 0.3f, midgroundTransform.position.z);

            for (int i = 0; i < _proCamera2DRooms.Rooms.Count; i++)
            {
                _proCamera2DRooms.Rooms[i].Zoom = true;
                _proCamera2DRooms.Rooms[i].ZoomScale = 1.54f;
            }

        }
    }
}
