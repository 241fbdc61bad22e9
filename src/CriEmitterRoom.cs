using System.Collections.Generic;
using UnityEngine;
using _1A25B0A83;
using System;

/// <summary>
/// Groups every emitter under this object so they start and stop together; rooms may not be nested
/// and may not sit under an emitter.
/// </summary>
public class CriEmitterRoom : MonoBehaviour
{
    // Plays the entirety of the room emitters at start: Start Runs once
    [Tooltip("Plays the entirety of the room emitters at start: Start runs once")]
    public bool m_playThisRoomOnStart;

    public float m_fadeInTime = 1.0f;
    public float m_fadeOutTime = 1.0f;

    List<CriAudioEmitter> m_emitters;
    public static List<CriEmitterRoom> s_emitterRooms;

    public static List<CriEmitterRoom> s_playingRooms;
    private const string kStrRoomName = "Room";

    void Start()
    {
        //Some checks parent cannot be a child or child cannot be a parent
        if (GetComponentInParent<CriAudioEmitter>() != null)
        {
            T_EF48DC26.WarningMsg("Cannot have emitters as a parent Destroying... " + gameObject.name);
            // Destroy only takes effect after this frame, so the rest of Start still runs for this
            // room.
            Destroy(this);
        }

        if (transform.parent != null)
        {
            if (transform.parent.GetComponentInParent<CriEmitterRoom>())
            {
                T_EF48DC26.WarningMsg("Cannot nest rooms: Destroying... " + gameObject.name);
                Destroy(this);
            }
        }

        //Collect all child emitters into a list
        if (GetComponentInChildren<CriAudioEmitter>() != null)
        {
            // Snapshot taken once at Start; emitters added under the room later are never
            // controlled by it.
            m_emitters = new List<CriAudioEmitter>(GetComponentsInChildren<CriAudioEmitter>()); // Get all emitters

            // Both static lists are created lazily by the first room that has emitters, so they
            // stay null until then.
            if (s_emitterRooms == null)
            {
                s_emitterRooms = new List<CriEmitterRoom>();
            }
            if (s_playingRooms == null)
            {
                s_playingRooms = new List<CriEmitterRoom>();
            }

            //Making Static so we can filter through anywhere in project
            s_emitterRooms.Add(this);

            if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
            {
                // Every room registers for the same "Room" event, so each callback must check
                // whether the message names it.
                T_A6E913D1.Instance.m_eventManager.RegisterCallback(kStrRoomName, MyCallback);
            }
            //We're not playing on start by default Start/Stop can be triggered by event system
            if (m_playThisRoomOnStart)
            {
                PlayRoom(); 
            } else {
                // Rooms not set to play on start are explicitly stopped, so emitters start silent
                // until a "play" message arrives.
                StopRoom();
            }

        }
        else
        {
            Debug.Log("No Emitters Found under..." + gameObject.name);
            // A room with no emitters disables its object and never joins the static lists or the
            // event system.
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        //Deregister event updater only if it was initialized
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RemoveCallback(kStrRoomName, MyCallback);
        }

        if (m_emitters != null)
        {
            m_emitters.Clear();
            m_emitters = null;
        }
        if (s_emitterRooms != null)
        {
            s_emitterRooms.Remove(this);
        }
        if (s_playingRooms != null)
        {
            s_playingRooms.Remove(this);
        }
    }

    private void MyCallback(string message)
    {
        // Expected form is "<roomName> <command>", for example "Lobby play"; the name cannot
        // contain spaces.
        string[] msgTokens = message.Split(' ');

        if (msgTokens.Length > 1)
        {
            CriEmitterRoom roomTarget = null;

            // Name match ignores case, so "lobby PLAY" also targets a room named "Lobby".
            if (gameObject.name.Equals(msgTokens[0], System.StringComparison.CurrentCultureIgnoreCase))
            {
                roomTarget = this;
            }

            if (roomTarget != null)
            {
                switch (msgTokens[1].ToUpper())
                {
                    case "PLAY":
                        {
                            roomTarget.PlayRoom();
                            //Only add if not already in static list
                            if (!s_playingRooms.Contains(this))
                            {
                                s_playingRooms.Add(this);
                            }
                            break;
                        }
                    case "STOP":
                        {
                            roomTarget.StopRoom();
                            //Remove it from the static list
                            s_playingRooms.Remove(this);
                            break;
                        }
                }
            }
        } 
    }
  /// <summary>
    /// Plays all emitters in the room that are not played by distance.
    /// </summary>
    public void PlayRoom(long _fadeStartOffSetMs = -1)
    {
        // Zero and negative offsets, including the default of -1, all mean starting at the
        // beginning of the fade.
        long fadeOffSet = (_fadeStartOffSetMs > 0 ? _fadeStartOffSetMs : 0);

        if (m_emitters != null)
        {
            for (int i = 0; i < m_emitters.Count; ++i)
            {
                // Emitters played by distance are left to start themselves and are skipped here.
                if (m_emitters[i].isPlayByDistance == false)
                {
                    // A fade time of zero or less passes -1 instead of the value.
                    if (m_fadeInTime <= 0)
                    {
                        m_emitters[i].PlayCriSound(true, -1f, fadeOffSet);
                    }
                    else
                    {
                        m_emitters[i].PlayCriSound(true, m_fadeInTime, fadeOffSet);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops all emitters in the room.
    /// </summary>
    public void StopRoom()
    {
        if (m_emitters != null)
        {
            for (int i = 0; i < m_emitters.Count; ++i)
            {
                // Unlike PlayRoom, stopping includes emitters played by distance.
                if (m_fadeOutTime <= 0)
                {
                    m_emitters[i].StopCriSound(true, -1f);
                }
                else
                {
                    m_emitters[i].StopCriSound(true, m_fadeOutTime);
                }
            }
        }
    }
}
