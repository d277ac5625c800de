using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// Follows the camera room the player is in. The room becomes MainGameManager.SpawnBounds and the
/// CheckLevelBounds trigger is fitted over it; the enemies, platforms and power-ups that hid
/// themselves after registering with MainGameManager are enabled when they lie in it.
/// </summary>
public class RoomBounds : MonoBehaviour
{
    ProCamera2DRooms _proCamera2DRooms;
    Player _player;

    public void SetLevelBounds()
    {
        if (_proCamera2DRooms == null)
        {
            _proCamera2DRooms = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ProCamera2DRooms>();
            _player = FindObjectOfType<Player>();
        }

        int currentRoom = _proCamera2DRooms.ComputeCurrentRoom(_player.transform.position);
        // Between rooms the last bounds are kept.
        if (currentRoom < 0)
        {
            return;
        }

        // The camera stores a room by its centre; SpawnBounds is a Rect from its lower left corner.
        Rect room = _proCamera2DRooms.Rooms[currentRoom].Dimensions;
        Rect bounds = new Rect(room.x - room.width / 2, room.y - room.height / 2, room.width, room.height);
        MainGameManager.instance.SpawnBounds = bounds;

        // Enemies walking out of this trigger are turned back (CheckLevelBounds.OnTriggerExit2D).
        CheckLevelBounds levelBounds = FindObjectOfType<CheckLevelBounds>();
        if (levelBounds != null)
        {
            levelBounds.myRect = bounds;
            levelBounds.transform.position = new Vector3(bounds.center.x, bounds.center.y, levelBounds.transform.position.z);

            BoxCollider2D boundsCollider = levelBounds.GetComponent<BoxCollider2D>();
            if (boundsCollider != null)
            {
                boundsCollider.offset = Vector2.zero;
                boundsCollider.size = bounds.size;
            }
        }
    }

    /// <summary>
    /// Bounds are taken again first, so this also works where no CheckLevelBounds set them.
    /// </summary>
    public void ActiveGameObjectsInRoom()
    {
        SetLevelBounds();

        Rect bounds = MainGameManager.instance.SpawnBounds;
        EnableInside(MainGameManager.instance.AllEnemies, bounds);
        EnableInside(MainGameManager.instance.AllPowerUpsPlatforms, bounds);
    }

    void EnableInside(List<GameObject> registered, Rect bounds)
    {
        // By index, since an enabled object may register more while this runs.
        for (int i = 0; i < registered.Count; i++)
        {
            GameObject go = registered[i];
            if (bounds.Contains(go.transform.position))
            {
                go.SetActive(true);
            }
        }
    }
}
