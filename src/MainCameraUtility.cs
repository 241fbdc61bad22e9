using UnityEngine;

//============================================================================
//	PURPOSE
/// <summary>
///		This class is used to attempt and find the main camera of the scene
///		the game is building in editor.
/// <summary>
//============================================================================
internal class MainCameraUtility
{
    //============================================================================
    //  PROPERTIES
    //============================================================================
    public static Camera main { get => MainUICamera; set { cachedEditorReturnValue = value; } }

    /// <summary>
    /// Returns Camera.main when available and caches it; otherwise falls back to a camera under the
    /// last cached one, or null if nothing was ever cached.
    /// </summary>
    public static Camera MainUICamera
    {
        get
        {
            Camera returnValue = Camera.main;

            //  CAMERA.MAIN RETURNS NULL WHEN THE GAME IS RUNNING IN EDITOR, TRY
            //      TO FIND A PREVIOUSLY CACHED CAMERA INSTEAD
            if ( Equals( returnValue, null ) )
            {
                if ( !Equals( cachedEditorReturnValue, null ) )
                {
                    // Searches the cached object and its children, including inactive ones, so it
                    // may return a camera other than the cached one.
                    returnValue = cachedEditorReturnValue.gameObject.GetComponentInChildren<Camera>(true);
                }
            }
            else
            {
                // ReferenceEquals skips Unity's overloaded comparison; the cache only changes when
                // a different camera is found.
                if (!ReferenceEquals(cachedEditorReturnValue, returnValue))
                {
                    cachedEditorReturnValue = returnValue;
                }
            }

            return returnValue;
        }
    }

    //================================================================================
    //  VARIABLES
    //================================================================================
    private static Camera   cachedEditorReturnValue =  null;
}
