/*
 * Plays two objects side by side: normal runs its own animation, while usingMotionData runs a clip
 * whose local position and rotation are driven each frame from motion data deserialized from
 * motionDataTextAsset. Awake checks every reference, loops both clips and places both objects at
 * their start. Update then reads keys: Space toggles between running and paused, R resets, and
 * while not running, a changed frameCheckValue scrubs both objects to that frame. In absolute mode
 * the transform is set straight from the sample at the clip time; otherwise it is moved by the
 * change between samples, through the CharacterController when one is used.
 */
using UnityEngine;
public class T_E44544F2 : MonoBehaviour
{
    /// <summary>
    /// Starts as kWaiting and returns there on reset; Space moves kWaiting or kPaused to kRunning,
    /// and kRunning to kPaused.
    /// </summary>
    private enum eState
    {
        kWaiting,
        kRunning,
        kPaused,
    }
    // Var(s)
    private _19480244B.T_EA18063B m_motionData;
    private AnimationClip m_motionClip;
    private string m_normalClipName;
    private eState m_state = eState.kWaiting;
    private Animation m_normalAnimation;
    private Animation m_motionAnimation;
    private CharacterController m_characterController;
    public GameObject normal;
    public GameObject usingMotionData;
    public TextAsset motionDataTextAsset;
    public bool useMotionCharacterController;
    public bool usesAbsolutePositon = true;
    /// <summary>
    /// Frame to scrub to while not running; -1 means none.
    /// </summary>
    public int frameCheckValue = -1;
    private float m_currentTime;
    /// <summary>
    /// Clip time seen in the last frame in relative mode, used to notice the clip wrapping.
    /// </summary>
    private float m_previousTime;
    private int m_lastCheckedFrame = -1;
    /// <summary>
    /// Last applied sample; relative mode moves and rotates by the difference from it.
    /// </summary>
    private Vector3 m_currentPosition = Vector3.zero;
    private Quaternion m_currentRotation = Quaternion.identity;
    private Vector3 m_currentEuler = Vector3.zero;
    // Awake
    public void Awake()
    {
        // Each failed check logs and returns, leaving the later fields unset.
        if (normal == null || usingMotionData == null)
        {
            Debug.LogError("Both the normal object using a normal animation and one that's using motion data need to be set");
            return;
        }
        m_normalAnimation = normal.GetComponent<Animation>();
        if (m_normalAnimation == null || m_normalAnimation.clip == null)
        {
            Debug.LogError("The normal object requires an animation component and an animation assigned to it's default clip");
            return;
        }
        m_motionAnimation = usingMotionData.GetComponent<Animation>();
        if (m_motionAnimation == null || m_motionAnimation.clip == null)
        {
            Debug.LogError("The normal object requires an animation component and an animation assigned to it's default clip");
            return;
        }
        m_motionClip = m_motionAnimation.clip;
        if (m_motionClip.name.Contains(".stripped"))
        {
            // The suffix and everything after it are cut, so "Walk.stripped" and "Walk.stripped.b"
            // both give "Walk"; normal's Animation is indexed by this name.
            m_normalClipName = m_motionClip.name.Substring(0, m_motionClip.name.IndexOf(".stripped"));
        }
        else
        {
            m_normalClipName = m_motionClip.name;
        }
        if (motionDataTextAsset == null)
        {
            Debug.LogError("The motionDataTextAsset has to be set and matching the anim that the usingMotionData object is using by default");
            return;
        }
        m_motionData = _169E4A3E.T_637DB83B.DeserializeJsonObject<_19480244B.T_EA18063B>(motionDataTextAsset.text);
        if (m_motionData == null)
        {
            Debug.LogError("Motion Data failed to load");
            return;
        }
        m_characterController = usingMotionData.GetComponent<CharacterController>();
        m_normalAnimation[m_normalClipName].wrapMode = WrapMode.Loop;
        m_motionAnimation[m_motionClip.name].wrapMode = WrapMode.Loop;
        // Both objects start at the first sample, stopped at time 0.
        ResetTransforms();
    }
    // Update
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            if (m_state == eState.kWaiting || m_state == eState.kPaused)
            {
                m_state = eState.kRunning;
                // Speed 1 resumes from the held time; pausing uses speed 0 instead of stopping, so
                // the time is kept.
                m_normalAnimation[m_normalClipName].speed = 1f;
                m_motionAnimation[m_motionClip.name].speed = 1f;
                m_normalAnimation.Play();
                m_motionAnimation.Play();
            }
            else if (m_state == eState.kRunning)
            {
                m_state = eState.kPaused;
                m_normalAnimation[m_normalClipName].speed = 0f;
                m_motionAnimation[m_motionClip.name].speed = 0f;
            }
        }
        else if (Input.GetKeyUp(KeyCode.R))
        {
            Reset();
        }
        else if (m_state == eState.kRunning)
        {
            if (usesAbsolutePositon)
            {
                m_currentTime = m_motionAnimation[m_motionClip.name].time;
                usingMotionData.transform.localRotation = Quaternion.Euler(GetRotationAtTime(m_currentTime));
                usingMotionData.transform.localPosition = GetPositionAtTime(m_currentTime);
            }
            else
            {
                // Modulo keeps time inside one clip length: a length of 2 and a time of 5.5 give
                // 1.5.
                m_currentTime = m_motionAnimation[m_motionClip.name].time % m_motionClip.length;
                // A drop in time means the clip wrapped, for example from 1.95 to 0.02 with a
                // length of 2. The rotation left up to the clip's end is applied, then the stored
                // sample is rebased to the first one, so the next deltas count from the clip
                // start.
                if (m_previousTime > m_currentTime)
                {
                    Vector3 vector = m_motionData.GetPositionAtTime(m_motionClip.length);
                    m_currentPosition = vector;
                    Vector3 vector2 = m_motionData.GetRotationAtTime(m_motionClip.length);
                    vector2 -= m_currentEuler;
                    Quaternion quaternion = Quaternion.Euler(vector2);
                    usingMotionData.transform.localRotation = usingMotionData.transform.localRotation * quaternion;
                    m_currentRotation = usingMotionData.transform.localRotation;
                    m_currentEuler = m_motionData.GetRotationAtTime(m_motionClip.length);
                    m_currentPosition = m_motionData.GetFirstPosition();
                    m_currentEuler = m_motionData.GetFirstRotation();
                }
                // Without a CharacterController, or with useMotionCharacterController off, this
                // mode sets the transform directly from the sample, as absolute mode does.
                if (m_characterController == null || !useMotionCharacterController)
                {
                    Vector3 vector3 = m_motionData.GetPositionAtTime(m_currentTime);
                    usingMotionData.transform.localPosition = vector3;
                    m_currentPosition = usingMotionData.transform.localPosition;
                    Quaternion quaternion2 = Quaternion.Euler(m_motionData.GetRotationAtTime(m_currentTime));
                    usingMotionData.transform.localRotation = quaternion2;
                    m_currentRotation = quaternion2;
                }
                else
                {
                    Vector3 vector4 = m_motionData.GetPositionAtTime(m_currentTime);
                    // Move gets only the change since the last sample, so going from z 1 to z 1.2
                    // moves it 0.2, and collisions can stop it.
                    m_characterController.Move(vector4 - m_currentPosition);
                    m_currentPosition = vector4;
                    Vector3 vector5 = m_motionData.GetRotationAtTime(m_currentTime);
                    // Rotation is added as the Euler difference, so a yaw going from 10 to 15
                    // turns it 5 degrees further.
                    vector5 -= m_currentEuler;
                    Quaternion quaternion3 = Quaternion.Euler(vector5);
                    usingMotionData.transform.localRotation = usingMotionData.transform.localRotation * quaternion3;
                    m_currentRotation = usingMotionData.transform.localRotation;
                    m_currentEuler = m_motionData.GetRotationAtTime(m_currentTime);
                }
                m_previousTime = m_currentTime;
            }
        }
        else if (m_state == eState.kPaused || m_state == eState.kWaiting)
        {
            // Tracking the last checked frame makes each new value scrub once rather than every
            // frame.
            if (frameCheckValue > -1 && frameCheckValue != m_lastCheckedFrame)
            {
                m_motionAnimation.Play();
                m_normalAnimation.Play();
                // The factor is 1/30 s, so frame 45 is 1.5 s.
                float num = frameCheckValue * 0.033333335f;
                m_currentTime = num;
                m_normalAnimation[m_normalClipName].time = m_currentTime;
                m_motionAnimation[m_motionClip.name].time = m_currentTime;
                m_normalAnimation[m_normalClipName].speed = 0f;
                m_motionAnimation[m_motionClip.name].speed = 0f;
                Vector3 vector6 = m_motionData.GetPositionAtTime(m_currentTime);
                usingMotionData.transform.localPosition = vector6;
                m_currentPosition = usingMotionData.transform.localPosition;
                Quaternion quaternion4 = Quaternion.Euler(m_motionData.GetRotationAtTime(m_currentTime));
                usingMotionData.transform.localRotation = quaternion4;
                m_currentRotation = quaternion4;
                m_lastCheckedFrame = frameCheckValue;
            }
        }
    }
    // Reset
    private void Reset()
    {
        m_state = eState.kWaiting;
        m_currentTime = 0f;
        m_previousTime = 0f;
        // Both go back to -1, so any later frameCheckValue counts as new.
        m_lastCheckedFrame = (frameCheckValue = -1);
        ResetTransforms();
    }
    // ResetTransforms
    private void ResetTransforms()
    {
        if (normal == null || usingMotionData == null || m_motionData == null)
        {
            return;
        }
        // Both objects are zeroed first, then usingMotionData is put at the first sample.
        normal.transform.localPosition = Vector3.zero;
        normal.transform.localRotation = Quaternion.identity;
        usingMotionData.transform.localPosition = Vector3.zero;
        usingMotionData.transform.localRotation = Quaternion.identity;
        m_currentPosition = m_motionData.GetFirstPosition();
        usingMotionData.transform.localPosition = m_currentPosition;
        m_currentEuler = m_motionData.GetFirstRotation();
        m_currentRotation = Quaternion.Euler(m_currentEuler);
        usingMotionData.transform.localRotation = m_currentRotation;
        // Play, time 0 and speed 0 together hold both clips on their first frame.
        m_motionAnimation.Play();
        m_normalAnimation.Play();
        m_normalAnimation[m_normalClipName].time = 0f;
        m_motionAnimation[m_motionClip.name].time = 0f;
        m_normalAnimation[m_normalClipName].speed = 0f;
        m_motionAnimation[m_motionClip.name].speed = 0f;
    }
    // GetRotationAtTime
    private Vector3 GetRotationAtTime(float time)
    {
        Vector3 vector = Vector3.zero;
        // Time is wrapped into the clip before sampling, so absolute mode repeats the data on
        // every loop.
        time %= m_motionClip.length;
        vector += m_motionData.GetRotationAtTime(time);
        return vector;
    }
    // GetPositionAtTime
    private Vector3 GetPositionAtTime(float time)
    {
        Vector3 vector = Vector3.zero;
        time %= m_motionClip.length;
        vector += m_motionData.GetPositionAtTime(time);
        return vector;
    }
}
