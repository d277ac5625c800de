using UnityEngine;

public class UIDontDestroy : MonoBehaviour {
    static UIDontDestroy instance;

    /// <summary>
    /// Keeps the first copy of this UI alive across scene loads; a copy built when its scene is
    /// loaded again destroys itself, so the UI is never duplicated.
    /// </summary>
    void Awake () {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
