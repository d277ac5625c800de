using UnityEngine;

public class SideSpikeParent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Registers with MainGameManager and hides itself until something re-enables it.
        MainGameManager.instance.AddPowerUpPlatformsToList(this.gameObject);
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
