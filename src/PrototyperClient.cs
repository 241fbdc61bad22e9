/*
 * A MonoBehaviour that exposes itself through s_instance, holds active debug notes and the
 * selected object, and hands rendering between its own camera and a location scene's camera. When
 * _m_locationSceneObject is set, Update runs a frame counter. On its first frame it resets the
 * object's transform, caches its main camera, copies this camera's settings onto it, and then
 * deactivates the location scene. Once the counter reaches 5000, the next frame reactivates the
 * object and makes its scene the active one. SetLocationSceneActive switches the active scene and
 * toggles which camera tree is enabled, and assigning LocationMainCamera raises
 * LocationCameraChangedEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using _1A25B0A83;

public class PrototyperClient : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to awake overwrites any earlier one.
    /// </summary>
    public static PrototyperClient s_instance;

    /// <summary>
    /// StoryTeller's frame rate, in frames a second, and the length of one frame.
    /// </summary>
    public static float FrameRate = 30.0f;
    /// <summary>
    /// Length of one frame in seconds (1/30 ≈ 0.0333). It is computed from the literal 30, so
    /// assigning FrameRate does not change it.
    /// </summary>
    public static float FrameRateInv = 1.0f / 30.0f;

    public T_C6D8CC2E camMgr = new T_C6D8CC2E();
    public Camera m_pipCamera;
    /// <summary>
    /// ClearSelection calls Unselected on this object before nulling it.
    /// </summary>
    public _169E4A3E.T_4B84CB26 m_selectedObject;

    private List<_15C6DD6D9.T_30AB365F> m_activeNotes = new List<_15C6DD6D9.T_30AB365F>();

    private Camera         _m_prototyperCamera      =  null;
    private GameObject     _m_locationSceneObject   =  null;
    /// <summary>
    /// Frame counter: 0 means not yet set up, 1 to 5000 counts frames while the location scene is
    /// off, and 5005 means the sequence has finished.
    /// </summary>
    private int            _m_timeAsActiveScene     =  0;

    private Camera  _m_locationMainCamera;

    public Camera LocationMainCamera
    {
        get { return _m_locationMainCamera; }
        // The event fires on every assignment, including when the same camera is assigned again.
        private set
        {
            _m_locationMainCamera =  value;

            if ( LocationCameraChangedEvent != null)
            {
                LocationCameraChangedEvent();
            }
        }
    }
    public event System.Action  LocationCameraChangedEvent;

    public Camera m_storyTellerBaseCamera
    {
        get { return _m_prototyperCamera; }
    }

    private void Awake()
    {
        s_instance = this;
        // Hands the inspector-assigned PiP camera to camMgr in Awake, before this object's Start
        // runs.
        camMgr.pipCamera = m_pipCamera;
    }

    public void ShowLoading()
    {
        // The null check lets this run when no loading window exists.
        if (TelltaleLoadingWindow.s_instance != null)
        {
            TelltaleLoadingWindow.s_instance.ShowLoading();
        }
    }

    public void HideLoading()
    {
        if (TelltaleLoadingWindow.s_instance != null)
        {
            TelltaleLoadingWindow.s_instance.HideLoading();
        }
    }

    public void AddActiveNote(_15C6DD6D9.T_30AB365F note)
    {
        m_activeNotes.Add(note);
    }

    public void RemoveActiveNote(_15C6DD6D9.T_30AB365F note)
    {
        // List.Remove drops only the first matching occurrence, so a note added twice needs two
        // removals.
        m_activeNotes.Remove(note);
    }

    public void ClearSelection()
    {
        if (m_selectedObject != null)
        {
            m_selectedObject.Unselected();
            m_selectedObject = null;
        }
    }

    /// <summary>
    /// The debug notes of the timeline actions the time is inside, in the order they were added.
    /// </summary>
    public List<_15C6DD6D9.T_30AB365F> ActiveNotes
    {
        get { return m_activeNotes; }
    }

    private void Start()
    {
        // Uses the Camera on this same GameObject. If there is none, settings copying is skipped
        // and only the location cameras are toggled.
        _m_prototyperCamera =  gameObject.GetComponent<Camera>();
        StartCoroutine( _YieldReadyToOverlaySceneLogic() );
    }

    
    private void Update()
    {
        if ( _m_locationSceneObject != null && _m_timeAsActiveScene == 0)
        {
            // Runs once: the transform reset places the location root at its parent's origin with
            // unit scale and no rotation.
            _m_locationSceneObject.transform.localPosition  =  Vector3.zero;
            _m_locationSceneObject.transform.localScale     =  Vector3.one;
            _m_locationSceneObject.transform.localRotation  =  Quaternion.identity;

            _m_locationSceneObject.SetActive(true); 
            _CacheLocationCamera();
            _m_timeAsActiveScene =  1;
            // false makes scene 0 active, disables the location camera tree, and re-enables this
            // camera tagged MainCamera, after which the root itself is deactivated.
            SetLocationSceneActive( false );

            _m_locationSceneObject.SetActive( false );
        }
        else if ( _m_locationSceneObject != null && _m_timeAsActiveScene < 5000)
        {
            _m_timeAsActiveScene++;
        }
        else if (_m_timeAsActiveScene == 5000)
        {
            // Reached 4999 frames after the setup frame, one frame after the counter hits 5000.
            _m_locationSceneObject.SetActive( true );
            SetLocationSceneActive( true );
            // 5005 matches none of the branches, so the sequence does not repeat.
            _m_timeAsActiveScene =  5005;
        }
    }


    private void _CacheLocationCamera()
    {
        if ( _m_locationSceneObject != null)
        {
            // true includes cameras on inactive children.
            Camera[] rootCameraObjects = _m_locationSceneObject.GetComponentsInChildren<Camera>(true);
            if ( rootCameraObjects != null)
            {
                switch ( rootCameraObjects.Length )
                {
                    // With no cameras, LocationMainCamera keeps whatever value it already had.
                    case 0:
                        break;
                    case 1:
                        LocationMainCamera = rootCameraObjects[0];
                        break;
                    default:
                        // The first camera in hierarchy order becomes the main one. AudioListeners
                        // are removed from every other camera, leaving at most the first camera's.
                        LocationMainCamera = rootCameraObjects[0];
                        T_EF48DC26.WarningMsg( $"The { _m_locationSceneObject.scene.name } location scene contained more than 1 camera. The first camera found will be used as this location's main camera.");
                        for (int i = 1; i < rootCameraObjects.Length; ++i)
                        {
                            AudioListener audio  =  rootCameraObjects[i].gameObject.GetComponent<AudioListener>();
                            if ( audio != null)
                            {
                                DestroyImmediate( audio );
                            }
                        }
                        break;
                }


                // The copy also runs when no camera was found, if a camera had been assigned
                // earlier.
                if ( LocationMainCamera != null )
                {
                    _CopyPrototyperCamSettingsToLocationCam();
                }
            }
        }
    }

    public void SetLocationSceneActive( bool _isActive )
    {
        // The true branch needs _m_locationSceneObject to be set. The false branch falls back to
        // the first loaded scene, index 0.
        if (_isActive)
            SceneManager.SetActiveScene( _m_locationSceneObject.scene );
        else
            SceneManager.SetActiveScene( SceneManager.GetSceneAt( 0 ) );

        _SetToggleCamerasOnAndOff( _isActive );
    }

    private void _SetToggleCamerasOnAndOff(bool _isActive)
    {
        // Without a cached location camera nothing is toggled, including this component's own
        // camera.
        if ( LocationMainCamera != null)
        {
            LocationMainCamera.gameObject.SetActive( _isActive );
            
            Camera[] cameraObjects = LocationMainCamera.gameObject.GetComponentsInChildren<Camera>(true);
            if ( cameraObjects != null && cameraObjects.Length > 0)
            {
                for ( int i = 0; i < cameraObjects.Length; ++i)
                {
                    if ( cameraObjects[i] != LocationMainCamera )
                    {
                        cameraObjects[i].gameObject.SetActive( _isActive );
                    }
                }
            }

            if ( _m_prototyperCamera != null)
            {
                // This camera is tagged MainCamera and active only while the location scene is
                // inactive, so Camera.main follows whichever side is showing.
                if ( _isActive ) 
                    _m_prototyperCamera.tag = "Untagged";
                else
                    _m_prototyperCamera.tag = "MainCamera";

                _m_prototyperCamera.gameObject.SetActive( !_isActive );
            }
        }
    }

    private void _CopyPrototyperCamSettingsToLocationCam()
    {
        if ( _m_prototyperCamera != null)
        {
            LocationMainCamera.backgroundColor    =  _m_prototyperCamera.backgroundColor;
            LocationMainCamera.cullingMask        =  _m_prototyperCamera.cullingMask;
            LocationMainCamera.rect               =  _m_prototyperCamera.rect;

            // Child cameras receive only the viewport rect. The remaining settings go to the main
            // location camera alone.
            Camera[] cameraObjects = LocationMainCamera.gameObject.GetComponentsInChildren<Camera>(true);
            if ( cameraObjects != null && cameraObjects.Length > 0)
            {
                for ( int i = 0; i < cameraObjects.Length; ++i)
                {
                    if ( cameraObjects[i] != LocationMainCamera )
                    {
                        cameraObjects[i].rect = _m_prototyperCamera.rect;
                    }
                }
            }

            LocationMainCamera.renderingPath      =  _m_prototyperCamera.renderingPath;
            LocationMainCamera.targetTexture      =  _m_prototyperCamera.targetTexture;
            LocationMainCamera.useOcclusionCulling = _m_prototyperCamera.useOcclusionCulling;
            LocationMainCamera.hdr                = _m_prototyperCamera.hdr;
            LocationMainCamera.targetDisplay      =  _m_prototyperCamera.targetDisplay;
        }
        else
        {
            T_EF48DC26.WarningMsg( $"The StoryTeller base camera was not cached on the PrototyperClient, thus copying camera settings to the location camera is being skipped." );
        }


    }

    private IEnumerator _YieldReadyToOverlaySceneLogic()
    {
        // Started from Start; it waits one frame and does nothing else.
        yield return null;
    }
}
