/*
 * Bakes skeleton animation to a file and then plays it back for testing, moving through a
 * four-step state that starts at kPlaying, the enum's default value. Update sets every animation's
 * time in fixed 1/60 second steps, and LateUpdate bakes that pose after animation has been
 * applied. Once m_secondsToBake is reached, the scene is saved and the file is activated through
 * either the attached player or the streaming player.
 */
using UnityEngine;

public class BakerRoot : MonoBehaviour {
    public int m_secondsToBake = 10;
    public T_FBE2EFC2[] m_skeletons;
    enum State {
        kPlaying,
        kDone,
        kWritten,
        kTesting,
    };

    State m_state;

    bool m_useStreaming = false;
    float m_time;

    float m_frame;

    _18B699770.T_34C28110 m_baker = new _18B699770.T_34C28110();
    _18B699770.T_6BE98BF m_streamPlayer = new _18B699770.T_6BE98BF();
    private void Start() {
        m_streamPlayer.Init();
        _18B699770.T_38770746 player = GetComponent<_18B699770.T_38770746>();

        m_baker.StartBakeScene("J:/tmp/TestBakedAnim");
        for (int i = 0; i < m_skeletons.Length; ++i) {
            T_FBE2EFC2 skeleton = m_skeletons[i];
            skeleton.UpdateBoneList(true);

            // Only skeletons the baker accepts, meaning a result other than -1, are handed to the
            // player and given speed 0. This way Update alone drives their time.
            if (m_baker.AddObject(skeleton) != -1) {
                player.AddObject(skeleton);

                // turn off automatic animation?
                Animation kontroller = skeleton.gameObject.GetComponent<Animation>();

                foreach (AnimationState state in kontroller) {
                    state.speed = 0;
                }
            }
        }
        m_baker.StartBakeSequence("TestBakedAnim");

    }
    private void Update() {
        if (m_state == State.kPlaying) {
            if (m_time < m_secondsToBake) {

                // Set the animation time of all animations to frame
                for (int i = 0; i < m_skeletons.Length; ++i) {
                    T_FBE2EFC2 skeleton = m_skeletons[i];
                    Animation kontroller = skeleton.gameObject.GetComponent<Animation>();

                    foreach (AnimationState state in kontroller) {
                        state.time = m_time;
                    }

                }
                // Time comes from the frame count rather than real time, so a 10 second bake
                // yields about 600 poses whatever the frame rate.
                m_frame += 1;
                m_time = m_frame * (1 / 60f);
            } else {
                m_state = State.kDone;
            }
        }
        if ((m_state == State.kTesting) && m_useStreaming) {
            m_time += Time.deltaTime;
            // Streaming playback follows real time instead, and m_frame is derived from it.
            m_frame = Mathf.Floor(m_time * 60);

        }
    }
    private void LateUpdate() {
        if (m_state == State.kPlaying) {

            m_baker.BakeFrame();
        } else if (m_state == State.kDone) {
            m_baker.SaveBakedScene();

            m_state = State.kWritten;
        } else if (m_state == State.kWritten) {
            _18B699770.T_38770746 player = GetComponent<_18B699770.T_38770746>();

            if (m_useStreaming == false) {
                player.ActivateSequence("J:/tmp/TestBakedAnim.str.bytes");
            } else {
                m_streamPlayer.ActivateSequence("J:/tmp/TestBakedAnim.str.bytes");
                m_frame = 0;
            }
            m_state = State.kTesting;

        } else if ((m_state == State.kTesting) && m_useStreaming) {
            m_streamPlayer.Update();
            float t = m_streamPlayer.SetSequenceTime(m_time);
            // A result of -1 restarts the test from time zero, so playback loops.
            if (t == -1) {
                m_frame = 0;
                m_time = 0;


            }

        }
    }
}
