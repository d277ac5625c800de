/*
 * Hides the iOS object at start; the Android object stays as the scene sets it.
 */
using UnityEngine;

public class PlatformCheck : MonoBehaviour
{
    public GameObject IOS_OBJECT;
    public GameObject ANDROID_OBJECT;

    void Start()
    {

        IOS_OBJECT.SetActive(false);
    }

}
