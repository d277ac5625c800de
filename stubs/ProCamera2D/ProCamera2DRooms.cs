// Stand-in for ProCamera2D's Rooms extension, written for this build: the list of rooms and the
// lookup of the room that holds a position. It does not move or zoom the camera.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class Room
    {
        // x and y are the room's centre, width and height its size (as ProCamera2D stores them).
        public Rect Dimensions;
        public bool Zoom;
        public float ZoomScale = 1f;
    }

    public class ProCamera2DRooms : MonoBehaviour
    {
        public bool AutomaticRoomActivation = true;
        public List<Room> Rooms = new List<Room>();

        /// <summary>
        /// Index of the first room whose rectangle holds the position (edges included), or -1.
        /// </summary>
        public int ComputeCurrentRoom(Vector3 position)
        {
            for (int i = 0; i < Rooms.Count; i++)
            {
                Rect r = Rooms[i].Dimensions;
                if (position.x >= r.x - r.width * .5f && position.x <= r.x + r.width * .5f &&
                    position.y >= r.y - r.height * .5f && position.y <= r.y + r.height * .5f)
                    return i;
            }
            return -1;
        }
    }
}
