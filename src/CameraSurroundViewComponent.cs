/*
 * Toggles a surround-view mode: enabling sets T_421B9CDF.SurroundViewFOVPercent to 0.8 and shows
 * surroundViewBox, disabling restores 1.0 and hides it. Either way the active timeline camera is
 * told its focalLength changed and its values are reapplied to MainCameraUtility.main. Calls made
 * before Awake do nothing.
 */
using _15C6DD6D9;
using UnityEngine;

public class CameraSurroundViewComponent : MonoBehaviour
{
    public static CameraSurroundViewComponent s_instance;

    public GameObject surroundViewBox;

    private float m_surroundViewFovPercent = 0.8f; //fov percent used in surround view mode

    void Awake()
    {
        s_instance = this;
        // Starts hidden; only SetCameraSurroundViewMode(true) shows it.
        surroundViewBox.SetActive(false);
    }

    //Static function to change the camera view FOV
    public static void SetCameraSurroundViewMode(bool enable)
    {
        if (s_instance == null)
        {
            return;
        }

        if (enable)
        {
            T_421B9CDF.SurroundViewFOVPercent = s_instance.m_surroundViewFovPercent;
            CameraTimelineObject cam = PrototyperClient.s_instance.camMgr.GetActiveCamera();
            if (cam != null)
            {
                cam.PropertyChanged("focalLength");
                cam.ApplyValues(MainCameraUtility.main);
            }
            s_instance.surroundViewBox.SetActive(true);
        }
        else
        {
            T_421B9CDF.SurroundViewFOVPercent = 1.0f;
            CameraTimelineObject cam = PrototyperClient.s_instance.camMgr.GetActiveCamera();
            if (cam != null)
            {
                cam.PropertyChanged("focalLength");
                cam.ApplyValues(MainCameraUtility.main);
            }
            s_instance.surroundViewBox.SetActive(false);
        }
    }
}
