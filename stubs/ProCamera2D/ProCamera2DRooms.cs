// Stand-in for ProCamera2D's Rooms extension, written for this build: the list of rooms, the lookup
// of the room that holds a position, and the room changes of the camera's targets (those of the
// ProCamera2D on the same object). At Start the current room is the targets' room, with no event.
// After each frame's moves while AutomaticRoomActivation is set, targets in another room start a
// change into it: OnStartedTransition(new room, previous room), then after the new room's
// TransitionDuration (scaled time) OnFinishedTransition with the same indices, and that room is
// current. No other change starts during one; a position in no room changes nothing. It does not
// move or zoom the camera.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class Room
    {
        // x and y are the room's centre, width and height its size (as ProCamera2D stores them).
        public Rect Dimensions;
        public float TransitionDuration = 1f;
        public bool Zoom;
        public float ZoomScale = 1f;
    }

    public class ProCamera2DRooms : MonoBehaviour
    {
        public bool AutomaticRoomActivation = true;
        public List<Room> Rooms = new List<Room>();
        /// <summary>Listeners get the index of the room entered and of the previous one (-1 for none).</summary>
        public Action<int, int> OnStartedTransition, OnFinishedTransition;

        public int CurrentRoomIndex { get; private set; } = -1;

        ProCamera2D proCamera;
        bool changing;

        void Start()
        {
            proCamera = GetComponent<ProCamera2D>();
            CurrentRoomIndex = TargetsRoom();
        }

        void LateUpdate()
        {
            if (changing || !AutomaticRoomActivation)
                return;
            int room = TargetsRoom();
            if (room >= 0 && room != CurrentRoomIndex)
                StartCoroutine(ChangeRoom(room));
        }

        int TargetsRoom() => proCamera.CameraTargets.Count > 0 ? ComputeCurrentRoom(proCamera.TargetsMidPoint) : -1;

        IEnumerator ChangeRoom(int room)
        {
            changing = true;
            int previous = CurrentRoomIndex;
            OnStartedTransition?.Invoke(room, previous);
            yield return new WaitForSeconds(Rooms[room].TransitionDuration);
            CurrentRoomIndex = room;
            changing = false;
            OnFinishedTransition?.Invoke(room, previous);
        }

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
