/*
 * Reads a whole baked animation file into memory with one asynchronous load, then steps through
 * its frames by elapsed time. ActivateSequence sizes a buffer from the file system and starts the
 * read. Update polls the loader and, when the read completes, parses the sequence header through
 * the shared reader. From then on LateUpdate applies the frame for the current time and advances
 * the clock. Each frame is decoded by seeking the reader to that frame's offset in the header's
 * frame table.
 */
using System.Collections.Generic;
using System.IO;
using _1A25B0A83;
using UnityEngine;

namespace _18B699770
{
    /// <summary>
    /// Loads a whole baked animation file and steps through its frames each update.
    /// </summary>
    public class T_38770746 : MonoBehaviour
    {
        private CriFsBinder m_fileSystem;
        private CriFsLoader m_fileLoader;
        private byte[] m_fileData;
        private FileReadBuffer m_reader;
        private Mocap.MocapChunkedSequenceHeader m_animData;
        private Mocap.FilmFrameEntry m_frameHeader;
        private Mocap.FilmObjectEntry m_motionEntry;
        private StreamWriter m_debugWriter;
        /// <summary>
        /// When set, time advances by exactly one 60 fps frame per LateUpdate instead of by real
        /// elapsed time, and frames and bones are written to the debug log.
        /// </summary>
        private bool m_debugOutput;
        /// <summary>
        /// Stays kUnitialized until ActivateSequence; LateUpdate does nothing until the state is
        /// kLoaded.
        /// </summary>
        private State m_state;
        private uint m_frameCount;
        private float m_time;
        private List<T_FBE2EFC2> m_skeletons = new List<T_FBE2EFC2>();

        private enum State
        {
            kUnitialized = 0,
            kLoading = 1,
            kLoaded = 2
        }

        public T_38770746()
        {
        }

        /// <summary>
        /// Creates the loader and header objects once; the file buffer and the reader are created
        /// per file in ActivateSequence.
        /// </summary>
        private void Awake()
        {
            m_fileSystem = new CriFsBinder();
            m_fileLoader = new CriFsLoader();
            m_animData = new Mocap.MocapChunkedSequenceHeader();
            m_frameHeader = new Mocap.FilmFrameEntry();
            m_motionEntry = new Mocap.FilmObjectEntry();
        }

        private void Start()
        {
        }

        private void Update()
        {
            if (m_state == State.kLoading)
            {
                switch (m_fileLoader.GetStatus())
                {
                    case CriFsLoader.Status.Complete:
                        // OnFileLoaded moves the state to kLoaded, so the header is parsed only
                        // once.
                        OnFileLoaded(m_fileData);
                        break;
                    case CriFsLoader.Status.Loading:
                        break;
                    default:
                        T_EF48DC26.Msg("Error with file load");
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the frame for the current time before advancing the clock, so the first frame
        /// shown after loading is frame 0. Example in real-time mode: m_time 0.5 gives a frame
        /// count of 30.
        /// </summary>
        private void LateUpdate()
        {
            if (m_state == State.kLoaded)
            {
                UpdateFrame();
                if (m_debugOutput)
                {
                    m_frameCount++;
                    m_time = m_frameCount / 60f;
                }
                else
                {
                    m_time += Time.deltaTime;
                    m_frameCount = (uint)Mathf.FloorToInt(m_time * 60f);
                }
            }
        }

        /// <summary>
        /// Parses the sequence header and frame table through m_reader, which ActivateSequence
        /// built over the same array.
        /// </summary>
        private void OnFileLoaded(byte[] data)
        {
            m_animData.Read(m_reader);
            m_state = State.kLoaded;
        }

        public void LoadScene(string sceneName)
        {
        }

        public void AddObject(T_FBE2EFC2 skeleton)
        {
            m_skeletons.Add(skeleton);
        }

        /// <summary>
        /// Converts time to a 60 fps frame position. Within 0.001 of a whole frame it shows that
        /// frame alone. Otherwise it applies the lower frame and calls BlendFrame with the upper
        /// one, unless the upper frame is past the end. Example: m_time 0.125 gives 7.5, so frame 7
        /// is applied and frame 8 is blended at 0.5.
        /// </summary>
        private void UpdateFrame()
        {
            float frame = m_time * 60f;
            float fraction = frame - Mathf.Floor(frame);
            int frame1 = Mathf.FloorToInt(frame);
            int frame2 = Mathf.CeilToInt(frame);
            if (fraction <= 0.001f)
            {
                ApplyFrame(frame1);
            }
            else if (fraction >= 0.999f)
            {
                ApplyFrame(frame2);
            }
            else
            {
                ApplyFrame(frame1);
                if (frame2 < m_animData.m_numFrames)
                {
                    BlendFrame(frame2, fraction);
                }
            }
        }

        private void LogBone(Vector3 position, Quaternion rotation, int boneIndex)
        {
            if (!m_debugOutput)
            {
                return;
            }
            m_debugWriter.WriteLine("Bone " + boneIndex.ToString());
            m_debugWriter.WriteLine(string.Format("T {0:#0.00000},{1:#0.00000},{2:#0.00000}", position.x, position.y, position.z));
            m_debugWriter.WriteLine(string.Format("Q {0:#0.00000},{1:#0.00000},{2:#0.00000},{3:#0.00000}", rotation.x, rotation.y, rotation.z, rotation.w));
        }

        /// <summary>
        /// Opens the debug log the first time a frame is logged; ApplyFrame closes it once time
        /// passes the last frame, and a later frame opens a new one.
        /// </summary>
        private void LogFrame(int frame, int numObjects)
        {
            if (!m_debugOutput)
            {
                return;
            }
            if (m_debugWriter == null)
            {
                m_debugWriter = new StreamWriter("J:/tmp/BakedAnimIn.txt");
            }
            m_debugWriter.WriteLine(string.Format("Frame {0},  numObjects {1} ======================================================", frame, numObjects));
        }

        /// <summary>
        /// A frame at or past m_numFrames applies nothing and only closes the debug log.
        /// </summary>
        private void ApplyFrame(int frame)
        {
            if (frame >= m_animData.m_numFrames)
            {
                if (m_debugWriter != null)
                {
                    m_debugWriter.Close();
                    m_debugWriter = null;
                }
                return;
            }
            Mocap.FrameEntry frameEntry = m_animData.m_frameEntries[frame];
            m_reader.Seek((int)frameEntry.m_offset, SeekOrigin.Begin);
            m_frameHeader.Read(m_reader);
            LogFrame(frame, (int)m_frameHeader.numObjects);
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            for (int obj = 0; obj < m_frameHeader.numObjects; ++obj)
            {
                // m_skeletons needs at least numObjects entries in the frame's object order, or
                // the list index throws.
                T_FBE2EFC2 skeleton = m_skeletons[obj];
                m_motionEntry.Read(m_reader);
                // An entry's size is 4 bytes plus 12 per bone, so an m_size of 100 gives
                // (100-4)/12 = 8 bones.
                int boneCount = (m_motionEntry.m_size - 4) / 12;
                for (int boneIndex = 0; boneIndex < boneCount; ++boneIndex)
                {
                    m_motionEntry.ReadTranslate(ref position, m_reader);
                    m_motionEntry.ReadRotate(ref rotation, m_reader);
                    LogBone(position, rotation, boneIndex);
                }
            }
        }

        /// <summary>
        /// Walks the frame's object and bone records the same way as ApplyFrame, without logging.
        /// </summary>
        private void BlendFrame(int frame, float factor)
        {
            Mocap.FrameEntry frameEntry = m_animData.m_frameEntries[frame];
            m_reader.Seek((int)frameEntry.m_offset, SeekOrigin.Begin);
            m_frameHeader.Read(m_reader);
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            for (int obj = 0; obj < m_frameHeader.numObjects; ++obj)
            {
                T_FBE2EFC2 skeleton = m_skeletons[obj];
                m_motionEntry.Read(m_reader);
                int boneCount = (m_motionEntry.m_size - 4) / 12;
                for (int boneIndex = 0; boneIndex < boneCount; ++boneIndex)
                {
                    m_motionEntry.ReadTranslate(ref position, m_reader);
                    m_motionEntry.ReadRotate(ref rotation, m_reader);
                }
            }
        }

        /// <summary>
        /// A size of zero or less logs an error and leaves the state unchanged. Otherwise a new
        /// buffer of exactly the file size receives the whole file from offset 0, and Update takes
        /// over.
        /// </summary>
        public void ActivateSequence(string fsFile)
        {
            int fileSize = (int)m_fileSystem.GetFileSize(fsFile);
            if (fileSize <= 0)
            {
                T_EF48DC26.ErrorMsg("Error opening file " + fsFile);
                return;
            }
            m_fileData = new byte[fileSize];
            m_reader = new FileReadBuffer(m_fileData);
            m_fileLoader.Load(m_fileSystem, fsFile, 0, fileSize, m_fileData);
            m_state = State.kLoading;
        }
    }
}
