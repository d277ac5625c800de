/*
 * Keeps a single respawn manager across scene loads that holds the lives count and the checkpoint
 * the player returns to. Awake sets the lives and the starting checkpoint, keeps the first
 * instance and destroys any later copy. ReSpawnPlayer moves the player to the checkpoint.
 */
using UnityEngine;

public class ReSpawnManager : MonoBehaviour
{
    public Vector3 defultPosition = new Vector3(1, 5, 0);
    public Vector3 currentCheckPoint;
    public static ReSpawnManager instance;
    public int Lives = 3;

    public bool GoToLastCheckPoint;
    public Vector3 LastCheckPoint;

    Player player;

    void Awake()
    {
        if (SavedGameData.instance != null && SavedGameData.instance.AdRemovePurchased > 0)
        {
            // A positive AdRemovePurchased count raises lives from 3 to 30. This also runs on a
            // copy that is about to be destroyed.
            Lives = 30;
        }
        player = FindObjectOfType<Player>();

        if (instance == null)
        {
            instance = this;
            if (GoToLastCheckPoint == false)
            {
                currentCheckPoint = defultPosition;
            }
            else
            {
                currentCheckPoint = LastCheckPoint;
            }       

                     
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    public void ReSpawnPlayer()
    {
        // A zero checkpoint counts as unset and falls back to defultPosition.
        if (currentCheckPoint != Vector3.zero)
        {
            player.transform.position = currentCheckPoint;
        }
        else
        {
            player.transform.position = defultPosition;
        }
     }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        float size = 1f;

        Vector3 pos = new Vector3(defultPosition.x, defultPosition.y, transform.position.z);

        Gizmos.DrawLine(pos - Vector3.up * size, pos + Vector3.up * size);
        Gizmos.DrawLine(pos - Vector3.right * size, pos + Vector3.right * size);

        Gizmos.DrawIcon(pos, "Player");
    }
}
