using UnityEngine;

public class UIDontDestroy : MonoBehaviour {
    /// <summary>
    /// Keeps this UI alive across scene loads.
    /// </summary>
    void Awake () {
        DontDestroyOnLoad(gameObject);
    }
}
