/*
 * Fits the scene and UI cameras to a target aspect ratio by giving each a centred viewport rect:
 * pillarbox margins at the sides when the screen is wider than the target, letterbox margins at
 * top and bottom otherwise. The rect is recomputed at Start, on every UICamera screen-resize
 * event, when SetAspectRatioMode picks a ratio and when setClippingVariance changes the clip. Each
 * recompute also pins the picture-in-picture camera to the top-right of the main UI camera's rect
 * and calls LetterboxBars.KeepActive.
 */
using UnityEngine;

public class CameraAspectRatio : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static SetAspectRatioMode does nothing until then.
    /// </summary>
    public static CameraAspectRatio s_instance; //singleton reference

    public float targetAspectRatioWidth = 16.0f, targetAspectRatioHeight = 9.0f; //Set target aspect ratio

    private float m_viewportSize = 1.0f; //zoom factor width

    /// <summary>
    /// Stays equal to 1 minus m_viewportSize, starting at 0; it is subtracted from the fitted axis,
    /// and half of it offsets the other axis.
    /// </summary>
    private float m_clipAmount; //used as clip by other functions

    /// <summary>
    /// The picture-in-picture camera takes this fraction of the main UI camera rect on each axis,
    /// inset from its top-right corner by m_pipMargin.
    /// </summary>
    private float m_pipScale = 0.3f;
    private float m_pipMargin = 0.01f;

    void Awake()
    {
        s_instance = this;
    }

    public void Start()
    {
        setCameraView();

        //Register event for camera resolution change
        UICamera.onScreenResize += setCameraView;
    }

    public static void SetAspectRatioMode(eAspectRatioMode mode)
    {
        if (s_instance == null)
        {
            return;
        }

        // A mode not listed leaves the current target ratio in place but still recomputes the
        // view.
        switch (mode)
        {
            case eAspectRatioMode.kFourByThree:
                s_instance.targetAspectRatioWidth = 4.0f;
                s_instance.targetAspectRatioHeight = 3.0f;
                break;

            case eAspectRatioMode.kSixteenByNine:
                s_instance.targetAspectRatioWidth = 16.0f;
                s_instance.targetAspectRatioHeight = 9.0f;
                break;

            case eAspectRatioMode.kSixteenByTen:
                s_instance.targetAspectRatioWidth = 16.0f;
                s_instance.targetAspectRatioHeight = 10.0f;
                break;

            case eAspectRatioMode.kTwoPointThreeNineByOne:
                s_instance.targetAspectRatioWidth = 2.39f;
                s_instance.targetAspectRatioHeight = 1.0f;
                break;
        }

        s_instance.setCameraView();
    }

    public void setClippingVariance(float variance)
    {
        // Example: variance 0.9 gives m_viewportSize 0.9 and m_clipAmount 0.1, so the full axis
        // shrinks to 0.9 and the fitted axis loses 0.1, both staying centred.
        m_viewportSize = variance;
        m_clipAmount = 1.0f - variance; //clip
        setCameraView();
    }

    private void setCameraView()
    {
        float targetAspect = targetAspectRatioWidth / targetAspectRatioHeight;
        // A scale below 1 means the screen is wider than the target. Example: a 4:3 target on a
        // 16:9 screen gives 1.333 / 1.778 = 0.75.
        float scale = targetAspect / ((float)Screen.width / (float)Screen.height); //compare target to device which is normalised to 1

        if (scale < 1)
        {
            if (PrototyperClient.s_instance != null && PrototyperClient.s_instance.m_storyTellerBaseCamera != null)
            {
                // Pillarbox: with clip 0 and scale 0.75 this is Rect(0.125, 0, 0.75, 1), a centred
                // band 0.75 of the screen wide.
                T_421B9CDF.SetCameraViewRect(PrototyperClient.s_instance.m_storyTellerBaseCamera, new Rect((1.0f - (scale - m_clipAmount)) / 2.0f, m_clipAmount / 2.0f, scale - m_clipAmount, m_viewportSize));
            }

            T_421B9CDF.SetCameraViewRect(MainCameraUtility.MainUICamera, new Rect((1.0f - (scale - m_clipAmount)) / 2.0f, m_clipAmount / 2.0f, scale - m_clipAmount, m_viewportSize));
            if (UICamera.mainCamera != null)
                T_421B9CDF.SetCameraViewRect(UICamera.mainCamera, new Rect((1.0f - (scale - m_clipAmount)) / 2.0f, m_clipAmount / 2.0f, scale - m_clipAmount, m_viewportSize));
            if (T_7240AD8F.s_uiCamera3D != null)
                T_421B9CDF.SetCameraViewRect(T_7240AD8F.s_uiCamera3D, new Rect((1.0f - (scale - m_clipAmount)) / 2.0f, m_clipAmount / 2.0f, scale - m_clipAmount, m_viewportSize));
        }
        else
        {
            // Inverted so scale is again the fraction of the screen used. Example: a 16:9 target
            // on a 4:3 screen gives 1.333, inverted to 0.75, so with clip 0 the rect is Rect(0,
            // 0.125, 1, 0.75).
            scale = 1.0f / scale;
            if (PrototyperClient.s_instance != null && PrototyperClient.s_instance.m_storyTellerBaseCamera != null)
            {
                T_421B9CDF.SetCameraViewRect(PrototyperClient.s_instance.m_storyTellerBaseCamera, new Rect(m_clipAmount / 2.0f, (1.0f - (scale - m_clipAmount)) / 2.0f, m_viewportSize, scale - m_clipAmount));
            }

            T_421B9CDF.SetCameraViewRect(MainCameraUtility.MainUICamera, new Rect(m_clipAmount / 2.0f, (1.0f - (scale - m_clipAmount)) / 2.0f, m_viewportSize, scale - m_clipAmount));
            if (UICamera.mainCamera != null)
                T_421B9CDF.SetCameraViewRect(UICamera.mainCamera, new Rect(m_clipAmount / 2.0f, (1.0f - (scale - m_clipAmount)) / 2.0f, m_viewportSize, scale - m_clipAmount));
            if (T_7240AD8F.s_uiCamera3D != null)
                T_421B9CDF.SetCameraViewRect(T_7240AD8F.s_uiCamera3D, new Rect(m_clipAmount / 2.0f, (1.0f - (scale - m_clipAmount)) / 2.0f, m_viewportSize, scale - m_clipAmount));
        }

        if (PrototyperClient.s_instance != null && PrototyperClient.s_instance.camMgr != null)
        {
            Camera t = PrototyperClient.s_instance.camMgr.pipCamera;
            if (t != null)
            {
                // The viewport origin is bottom-left, so x + width and y + height give the
                // top-right corner. Example: main rect (0, 0.125, 1, 0.75) gives Rect(0.69, 0.64,
                // 0.3, 0.225).
                t.rect = new Rect(
                    MainCameraUtility.MainUICamera.rect.x + MainCameraUtility.MainUICamera.rect.width - (MainCameraUtility.MainUICamera.rect.width * m_pipScale + m_pipMargin),
                    MainCameraUtility.MainUICamera.rect.y + MainCameraUtility.MainUICamera.rect.height - (MainCameraUtility.MainUICamera.rect.height * m_pipScale + m_pipMargin),
                    MainCameraUtility.MainUICamera.rect.width * m_pipScale,
                    MainCameraUtility.MainUICamera.rect.height * m_pipScale);
            }
        }

        // LetterboxBars turns itself off at the second LateUpdate after its last KeepActive, so
        // the bars stay up only while recomputes keep calling this.
        if (T_C9B30F6A<LetterboxBars>.Instance != null)
        {
            T_C9B30F6A<LetterboxBars>.Instance.KeepActive();
        }
    }
}
