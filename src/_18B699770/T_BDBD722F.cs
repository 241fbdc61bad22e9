/*
 * Plays baked animation from two byte arrays already in memory. The first is a file header that
 * names the animated objects and gives each sequence's offset; the second holds those sequences'
 * frames. LoadFromBytes parses the header, _189D14797 resolves object names to registered actors
 * and builds a per-sequence lookup with camera-cut frames, and _15C9FCD87 maps a sequence time to
 * 60 fps frames and poses the baked bones. Between two frames it blends: StoreBone queues the
 * first frame's bone values and BlendBone dequeues them in the same order while the second frame
 * is read. Frames next to a camera cut are shown without blending, so the pose jumps at the cut.
 */
using System;
using System.Collections.Generic;
using System.IO;

using _169E4A3E;
using _1A25B0A83;

using _15C6DD6D9;
using UnityEngine;

namespace _18B699770
{
    /// <summary>
    /// Loads baked animation data into a system that can apply the data to an object skeleton during playback.
    /// Use LoadFromBytes to setup this object - using data that was previously loaded.
    /// </summary>
    public class T_BDBD722F : IBakedAnimDataProvider
    {
        #region Variables
        /// <summary>
        /// Null until LoadFromBytes succeeds. Its m_additiveData flag decides whether bone values
        /// replace the current local pose or add to it.
        /// </summary>
        private Mocap.MocapSequenceFileHeader m_header = null;

        /// <summary>
        /// Single reader over the frame data; every sequence header read and every frame applied
        /// moves its position.
        /// </summary>
        private FileReadBuffer m_dataReader = null;
        private Mocap.FilmFrameEntry m_frameHeader = new Mocap.FilmFrameEntry(); //Object header
        private Mocap.FilmObjectEntry m_motionEntry = new Mocap.FilmObjectEntry(); // Motion Entry for a frame

        // Lookup of all baked animation sequences. Key is the sequence id (which matches the sequence's uniqueId)
        private Dictionary<string, Mocap.MocapChunkedSequenceHeader> m_sequences = new Dictionary<string, Mocap.MocapChunkedSequenceHeader>();
        // All objects that are animated in this baked data - indexed the same as m_header.m_objects
        private List<Actors.ActorInstance > m_objects = new List<Actors.ActorInstance>();

        // anim blend values
        private float m_blendFactor;
        /// <summary>
        /// First-in-first-out store of first-frame values. Order matters, because BlendBone pairs
        /// them with the second frame's bones only by position in the queue.
        /// </summary>
        private Queue<Vector3> m_blendPositions = new Queue<Vector3>();
        private Queue<Quaternion> m_blendRotations = new Queue<Quaternion>();

        // delegates for anim blending
        private Action<Transform, Vector3, Quaternion> m_storeFirstFrame;
        /// <summary>
        /// Built once in _189D14797 and reused by every BlendFrames call.
        /// </summary>
        private Action<Transform, Vector3, Quaternion> m_blendSecondFrame;
        #endregion

        /// <summary>
        /// Load from a binary chunk of data. The first chunk is the header for the baked data, the second holds the frame data.
        /// </summary>
        public static T_BDBD722F LoadFromBytes( byte[] headerBytes, byte[] dataBytes )
        {
            // Any exception while parsing the header is logged and gives a null result. The data
            // bytes aren't parsed here, only wrapped in a reader.
            try
            {
                FileReadBuffer sr = new FileReadBuffer(headerBytes);
                T_BDBD722F sb = new T_BDBD722F();
                sb.m_header = new Mocap.MocapSequenceFileHeader();
                sb.m_header.Read(sr);
                sr = null;
                sb.m_dataReader = new FileReadBuffer(dataBytes);
                return sb;
            }
            catch (Exception e)
            {
                T_EF48DC26.ErrorMsg("Error in BundledBakedAnimData.LoadFromBytes - unable to create BundledBakedAnimData from binary");
                T_EF48DC26.ErrorMsg(e.Message);
                T_EF48DC26.Msg(e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Returns false only when the scene or the header data is null. Unresolved names and a
        /// mismatch between the id and offset counts are logged, but the call still returns true.
        /// Unresolved names still add a null entry, so m_objects stays index-aligned with the
        /// header's objects.
        /// </summary>
        public bool _189D14797(T_8BE82202 scene)
        {
            if (scene == null || m_header == null || m_header.m_objects == null)
            {
                T_EF48DC26.ErrorMsg("Error in StoryTellerAnimBaker.Initialize - unable to initialize due to required object being null.");
                return false;
            }

            m_storeFirstFrame = new Action<Transform, Vector3, Quaternion>(this.StoreBone);
            m_blendSecondFrame = new Action<Transform, Vector3, Quaternion>(this.BlendBone);

            // get objects
            for (int i = 0; i < m_header.m_objects.Count; ++i)
            {
                Actors.ActorInstance obj = (T_FC8F80C9.GetRegisteredObject(m_header.m_objects[i].m_name) as Actors.ActorInstance);
                if (obj == null)
                {
                    T_EF48DC26.ErrorMsg("Error in StoryTellerAnimBaker.Initialize - could not fixup object for baked data: " + m_header.m_objects[i].m_name);
                }
                m_objects.Add(obj);
            }

            if (m_header.m_sequenceIds.Count != m_header.m_sequenceOffsets.Count)
            {
                T_EF48DC26.ErrorMsg("Error in StoryTellerAnimBaker.Initialize - mismatched number of m_sequenceIds to m_sequenceOffsets in scene header data.");
            }

            // setup dictionary of baked animation sequences
            // find any camera cuts as well
            T_91B65A8C cameraCuts = scene.GetChild(typeof(T_91B65A8C)) as T_91B65A8C; // get the CameraCuts timeline track
            // Ids and offsets are paired by index up to the shorter list. Each sequence header is
            // read at its offset in the data, and sequences with no objects are left out of the
            // lookup.
            for (int j = 0; j < m_header.m_sequenceIds.Count && j < m_header.m_sequenceOffsets.Count; ++j)
            {
                uint offset = m_header.m_sequenceOffsets[j];
                Mocap.MocapChunkedSequenceHeader sa = new Mocap.MocapChunkedSequenceHeader();
                m_dataReader.Seek((int)offset, SeekOrigin.Begin);
                sa.Read(m_dataReader);
                if (sa != null && sa.m_numObjects > 0)
                {
                    T_58A5E6E2 anims = _169E4A3E.T_FC8F80C9.GetRegisteredObject(m_header.m_sequenceIds[j]) as T_58A5E6E2;
                    List<T_198FE454> events;
                    // Only events of type T_934A6E80 on the scene's camera-cuts track become cut
                    // frames. Each start time is made relative to the sequence start and rounded;
                    // for example, 2.5 s after the start gives frame 150.
                    if (anims != null && cameraCuts != null && anims.timelineEventsPerSceneObject != null && anims.timelineEventsPerSceneObject.TryGetValue(cameraCuts, out events))
                    {
                        foreach (T_198FE454 timelineEvent in events)
                        {
                            if (timelineEvent as T_934A6E80 != null)
                            {
                                float targetTime = TimeToFrame(anims, timelineEvent.activeStartTime);
                                sa.m_cameraCutFrames.Add(Mathf.RoundToInt(targetTime));
                            }
                        }
                    }
                    // Dictionary.Add throws on a repeated sequence id, and the exception leaves
                    // this method.
                    m_sequences.Add(m_header.m_sequenceIds[j], sa);
                }
            }

            return true;
        }

        // Clears out anything that was initialized previously from this BundledBakedAnimData object.
        public void _11A223D47()
        {
            // Clears both lookups so that _189D14797 can run again without duplicate keys or
            // doubled object entries.
            m_objects.Clear();
            m_sequences.Clear();
        }

        /// <summary>
        /// Time relative to the sequence start at 60 fps; times before the start give negative
        /// values, which callers clamp.
        /// </summary>
        private static float TimeToFrame(T_58A5E6E2 sequence, float time)
        {
            return (time - sequence.sequenceStartTime) * 60f;
        }

        /// <summary>
        /// Does nothing for a null sequence or one whose uniqueId wasn't registered. Example: a
        /// target of 10.25 gives frames 10 and 11, blended at 0.25. If 11 is a cut frame, frame 10
        /// is shown alone; if 10 is a cut, frame 11 is shown alone. Past the end, both frames clamp
        /// to the last frame, so the blend gives that frame.
        /// </summary>
        public void _15C9FCD87(T_58A5E6E2 sequence, float time)
        {
            if (sequence == null)
            {
                return;
            }
            Mocap.MocapChunkedSequenceHeader sa = null;
            if (m_sequences.TryGetValue(sequence.uniqueId, out sa))
            {
                // find the bakedanimationdata object that goes with this
                float targetTime = TimeToFrame(sequence, time);
                int iFrame1 = Mathf.Clamp(Mathf.FloorToInt(targetTime), 0, sa.m_numFrames - 1);
                int iFrame2 = Mathf.Clamp(Mathf.CeilToInt(targetTime), 0, sa.m_numFrames - 1);

                if (sa.m_cameraCutFrames.Contains(iFrame2))
                {
                    ApplyFrame(iFrame1, sa);
                }
                else if (sa.m_cameraCutFrames.Contains(iFrame1))
                {
                    ApplyFrame(iFrame2, sa);
                }
                else
                {
                    float factor = targetTime - iFrame1;
                    BlendFrames(iFrame1, iFrame2, factor, sa);
                }
            }
        }

        /// <summary>
        /// Returns null for an out-of-range index or an unresolved object, and ApplyFrame then
        /// skips that object's bone data.
        /// </summary>
        private T_FBE2EFC2  GetSkeleton( int objectIndex )
        {
            if (m_objects != null && objectIndex >= 0 && objectIndex < m_objects.Count && m_objects[objectIndex] != null)
            {
                return m_objects[objectIndex].Skeleton;
            }
            return null;
        }

        private void  ApplyFrame( int frame, Mocap.MocapChunkedSequenceHeader animData ) 
        {
        	ApplyFrame (frame, animData, new Action<Transform, Vector3, Quaternion>(this.ApplyBone));
        }

        /// <summary>
        /// Additive data offsets the bone's current local pose and multiplies the baked rotation in
        /// on the left; otherwise the baked values replace the pose.
        /// </summary>
        private void ApplyBone(Transform bone, Vector3 position, Quaternion rotation)
        {
            if (m_header.m_additiveData)
            {
                bone.localPosition += position;
                bone.localRotation = rotation * bone.localRotation;
            }
            else
            {
                bone.localPosition = position;
                bone.localRotation = rotation;
            }
        }

        /// <summary>
        /// Seeks to the frame's offset, reads its header, then reads one motion entry per object.
        /// The applyBone delegate decides whether each value is applied, stored or blended. Frames
        /// out of range are logged and skipped.
        /// </summary>
        private void  ApplyFrame( int frame, Mocap.MocapChunkedSequenceHeader animData, Action<Transform,Vector3,Quaternion> applyBone) 
        {
            if (frame >= animData.m_numFrames)
            {
                Debug.LogError("Frame Count overflow: current frame: " + frame + ", max frames: " + animData.m_numFrames);
                return;
            }
            Mocap.FrameEntry frameEntry = animData.m_frameEntries[frame];
            m_dataReader.Seek((int)frameEntry.m_offset, SeekOrigin.Begin);
            m_frameHeader.Read(m_dataReader);
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            for (int n = 0; n < m_frameHeader.numObjects; ++n)
            {
                m_motionEntry.Read(m_dataReader);
                T_FBE2EFC2 archetype = GetSkeleton(m_motionEntry.m_objIndex);
                if (archetype != null)
                {
                    int boneCount = (m_motionEntry.m_size - 4) / 12;
                    // Bones come from the skeleton for the header's data version, and data bone i
                    // is applied to bones[i].
                    Transform[] bones = archetype.GetBakedBones(m_header.m_dataVersion);
                    if (bones.Length != boneCount)
                    {
                        T_EF48DC26.ErrorMsg("Error in StoryTellerAnimBaker.SingleFrame - baked bones count (" + bones.Length + ") doesn't match data bones count (" + boneCount + ")");
                    }
                    // When the counts mismatch, all of the entry's bone data is read but only the
                    // overlap is applied, so the next motion entry begins at its own start.
                    for (int boneIndex = 0; boneIndex < boneCount; ++boneIndex)
                    {
                        m_motionEntry.ReadTranslate(ref position, m_dataReader);
                        m_motionEntry.ReadRotate(ref rotation, m_dataReader);
                        if (boneIndex < bones.Length)
                        {
                            applyBone(bones[boneIndex], position, rotation);
                        }
                    }
                }
                else
                {
                    // An object with no skeleton still has its bone data skipped.
                    m_dataReader.Seek(m_motionEntry.m_size - Mocap.FilmObjectEntry.c_structSize, SeekOrigin.Current);
                }
            }
        }

        /// <summary>
        /// Clears values left from an earlier blend, then runs the first frame through StoreBone
        /// and the second through BlendBone. The pairing holds only while both frames list the same
        /// objects and bone counts in the same order.
        /// </summary>
        private void  BlendFrames(int frame, int nextFrame, float factor, Mocap.MocapChunkedSequenceHeader animData) {
            m_blendFactor = factor;
            m_blendPositions.Clear();
            m_blendRotations.Clear();

            ApplyFrame(frame, animData, m_storeFirstFrame);
            ApplyFrame(nextFrame, animData, m_blendSecondFrame);
        }

        private void StoreBone(Transform bone, Vector3 position, Quaternion rotation)
        {
            m_blendPositions.Enqueue(position);
            m_blendRotations.Enqueue(rotation);
        }

        /// <summary>
        /// When the queues are empty, because the second frame has more bones than the first, it
        /// applies the value the same way ApplyBone does. Example: a factor of 0.25 moves a bone a
        /// quarter of the way from the first frame's position to the second's.
        /// </summary>
        private void BlendBone(Transform bone, Vector3 position, Quaternion rotation)
        {
            if (m_blendPositions.Count > 0 && m_blendRotations.Count > 0)
            {
                Vector3 prevPosition = m_blendPositions.Dequeue();
                Quaternion prevRotation = m_blendRotations.Dequeue();

                if (m_header.m_additiveData)
                {
                    bone.localPosition += Vector3.Lerp(prevPosition, position, m_blendFactor);
                    bone.localRotation = Quaternion.Slerp(prevRotation, rotation, m_blendFactor) * bone.localRotation;
                }
                else
                {
                    bone.localPosition = Vector3.Lerp(prevPosition, position, m_blendFactor);
                    bone.localRotation = Quaternion.Slerp(prevRotation, rotation, m_blendFactor);
                }
            }
            else
            {
                if (m_header.m_additiveData)
                {
                    bone.localPosition += position;
                    bone.localRotation = rotation * bone.localRotation;
                }
                else
                {
                    bone.localPosition = position;
                    bone.localRotation = rotation;
                }
            }
        }

        /// <summary>
        /// Both names use the file name without its folder or extension; for example, "walk.bin"
        /// gives "ANIM_walk" here and "ANIM_walk.str" below.
        /// </summary>
        public static string GetBakedAnimationHeaderAssetName(string fileName)
        {
            return "ANIM_" + Path.GetFileNameWithoutExtension(fileName);
        }
        public static string GetBakedAnimationAssetName(string fileName)
        {
            return "ANIM_" + Path.GetFileNameWithoutExtension(fileName) + ".str";
        }
    }
}
