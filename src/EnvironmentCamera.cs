using UnityEngine;

//============================================================================
//  USAGE
//
/// <summary>
/// Attach to a camera in an environment scene - only works with a camera because other game objects don't have the field we need.
/// Character follow cams in cutscenes assign the camera to the character, but other cameras do not. Those other cameras
/// also will not get assigned to a cutscene, so the camera must be slaved to an environment scene or slaved to another animated camera
/// </summary>
//============================================================================

public class EnvironmentCamera : MonoBehaviour
{
    /// <summary>
    /// Looping controller this environment camera is driven by.
    /// </summary>
    public LoopingEnvironmentController  m_primaryControl;
    /// <summary>
    /// Name of the environment scene this camera belongs to; empty until assigned.
    /// </summary>
    public string                        m_environmentName  =  string.Empty;
}
