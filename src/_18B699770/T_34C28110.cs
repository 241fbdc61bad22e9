/*
 * Records bone transforms of registered objects frame by frame and writes them to two binary
 * files. The required order is StartBakeScene, AddObject for each object, then per sequence
 * StartBakeSequence followed by BakeFrame once per frame, and finally SaveBakedScene. Object
 * indices are positions in m_objects, so they follow the order of AddObject calls. SaveBakedScene
 * writes every sequence's frames into one file while noting each sequence's stream offset, then
 * writes a header with object info, sequence ids and those offsets to a second file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace _18B699770
{
    public class T_34C28110
    {
        private StreamWriter m_logWriter;
        private bool m_debugLog;

        private List<T_FBE2EFC2> m_objects = new List<T_FBE2EFC2>();
        private List<Mocap.BakedSequenceObject> m_objectInfos = new List<Mocap.BakedSequenceObject>();

        private List<Mocap.LoadedSequence> m_sequences;

        private Mocap.MocapSequenceFileHeader m_header;
        private string m_fileName;

        private Mocap.LoadedSequence m_currentSequence;
        private List<Mocap.BakedSequenceObject> m_bakedObjects;

        private List<int> m_includedObjects;

        /// <summary>
        /// Always logs an error and returns 1; the same value is passed to GetBakedBones and stored
        /// as the header's data version.
        /// </summary>
        public static ushort CreateBakeVersionNumber()
        {
            Debug.LogError("Error in BakedAnimCreator - CreateBakeVersionNumber can only be used when creating an animation bake. Use the version number loaded from data instead.");
            return 1;
        }

        public void StartBakeScene(string fileName)
        {
            // The name is used as a path prefix; SaveBakedScene appends ".str.bytes" and ".bytes".
            m_fileName = fileName;

            m_header = new Mocap.MocapSequenceFileHeader();
            // Only the header, baked objects and sequences are reset here; m_objects and
            // m_objectInfos keep entries added before, and AddObject needs m_bakedObjects to
            // exist.
            m_bakedObjects = new List<Mocap.BakedSequenceObject>();

            m_sequences = new List<Mocap.LoadedSequence>();
        }

        /// <summary>
        /// Returns the object's index, equal to how many objects were already added, so the third
        /// call returns 2; this is the index StartBakeSequence expects.
        /// </summary>
        public int AddObject(T_FBE2EFC2 obj)
        {
            m_objects.Add(obj);

            var objInfo = new Mocap.BakedSequenceObject();

            // The name stays empty unless the object carries a scene component with a SceneObject.
            objInfo.m_name = string.Empty;
            var sceneComponent = obj.GetComponent<_169E4A3E.T_8AE4D881>();
            if (sceneComponent != null && sceneComponent.SceneObject != null)
            {
                objInfo.m_name = sceneComponent.SceneObject.uniqueId;
            }
            objInfo.m_sequenceCount = (ushort)m_objectInfos.Count;
            m_objectInfos.Add(objInfo);

            Transform[] bones = obj.GetBakedBones(CreateBakeVersionNumber());

            // Bone names are stored in the same order GetBakedBones returns them, matching the
            // bone indices used per frame.
            objInfo.m_sequenceNames = new List<string>(bones.Length);

            for (int i = 0; i < bones.Length; i++)
            {
                objInfo.m_sequenceNames.Add(bones[i].name);
            }

            // The same info object sits in both m_objectInfos and m_bakedObjects.
            m_bakedObjects.Add(objInfo);

            return objInfo.m_sequenceCount;
        }

        public void StartBakeSequence(string sequenceId, List<int> objectIndices = null)
        {
            // if objectIndices is null it's assumed that all objects should be included in the sequence
            m_includedObjects = objectIndices;

            m_currentSequence = new Mocap.LoadedSequence();
            m_currentSequence.m_sequenceId = sequenceId;

            // With four objects, indices {1,3} and object 3 lacking a SceneObject, the sequence's
            // index list becomes {1}.
            for (int i = 0; i < m_objects.Count; i++)
            {
                if (m_includedObjects == null || m_includedObjects.Contains(i))
                {
                    var sceneComponent = m_objects[i].GetComponent<_169E4A3E.T_8AE4D881>();
                    if (sceneComponent != null && sceneComponent.SceneObject != null)
                    {
                        m_currentSequence.m_objectIndices.Add(i);
                    }
                }
            }

            // The sequence is added now and later filled through m_currentSequence by BakeFrame.
            m_sequences.Add(m_currentSequence);
        }

        public void BakeFrame()
        {
            var frame = new Mocap.FilmFrameEntry();
            frame.m_data = new List<Mocap.FilmObjectEntry>();
            // Frame numbers start at 0 and count frames already in the current sequence.
            frame.frameNum = (ushort)m_currentSequence.m_frames.Count;
            // With an index list, this is the list's entry count, not the number of objects that
            // matched.
            frame.numObjects = (uint)(m_includedObjects != null ? m_includedObjects.Count : m_objects.Count);
            m_currentSequence.m_frames.Add(frame);

            int dataSize = 0;

            // frame header
            Log(frame.frameNum, (int)frame.numObjects);

            for (int i = 0; i < m_objects.Count; i++)
            {
                if (m_includedObjects == null || m_includedObjects.Contains(i))
                {
                    var objData = BakeObject(i);
                    dataSize += objData.m_size;
                    frame.m_data.Add(objData);
                }
            }

            // Adds 6 bytes to the summed object sizes: two objects whose size is 14 give 6 + 28 =
            // 34.
            frame.size = (uint)(6 + dataSize);
        }


        /// <summary>
        /// Opens the writer lazily on the first logged frame; BakeBone writes to it and relies on
        /// BakeFrame calling this first.
        /// </summary>
        private void Log(int frameNum, int numObjects)
        {
            if (!m_debugLog)
            {
                return;
            }
            if (m_logWriter == null)
            {
                m_logWriter = new StreamWriter("J:/tmp/BakedAnimOut.txt");
            }
            m_logWriter.WriteLine(string.Format("Frame {0},  numObjects {1} ======================================================", frameNum, numObjects));
        }

        // frame data - objects bone transforms
        private void BakeBone(Transform bone, int boneIndex)
        {
            if (!m_debugLog)
            {
                return;
            }
            m_logWriter.WriteLine("Bone " + boneIndex);
            m_logWriter.WriteLine(string.Format("T {0:#0.00000},{1:#0.00000},{2:#0.00000}", bone.localPosition.x, bone.localPosition.y, bone.localPosition.z));
            m_logWriter.WriteLine(string.Format("Q {0:#0.00000},{1:#0.00000},{2:#0.00000},{3:#0.00000}", bone.localRotation.x, bone.localRotation.y, bone.localRotation.z, bone.localRotation.w));
        }

        private Mocap.FilmObjectEntry BakeObject(int objIndex)
        {
            var objData = new Mocap.FilmObjectEntry();
            // get the object
            T_FBE2EFC2 obj = m_objects[objIndex];

            Transform[] bones = obj.GetBakedBones(CreateBakeVersionNumber());

            // The data buffer's length, set up by Init for this bone count, is what the object
            // size below is based on.
            objData.Init(bones.Length);

            // object header
            objData.m_objIndex = (ushort)objIndex;
            // 2 bytes for index
            // 2 bytes for total size (not including these 2 values)
            // numBones bytes for encoding
            objData.m_size = (ushort)(4 + objData.m_data.Length);

            // loop bones
            for (int i = 0; i < bones.Length; i++)
            {
                // With a zero offset and identity rotation, each stored value is the bone's local
                // position and rotation unchanged.
                Vector3 offsetPosition = Vector3.zero;
                Quaternion offsetRotation = Quaternion.identity;
                Transform bone = bones[i];
                BakeBone(bone, i);
                objData.SetTranslate(bone.localPosition - offsetPosition, i);
                objData.SetRotate(bone.localRotation * Quaternion.Inverse(offsetRotation), i);
            }

            return objData;
        }

        public void SaveBakedScene()
        {
            // FileMode.Create overwrites an existing file; sequences go in list order.
            using (var writer = new BinaryWriter(File.Open(m_fileName + ".str.bytes", FileMode.Create)))
            {
                for (int i = 0; i < m_sequences.Count; i++)
                {
                    var sequence = m_sequences[i];

                    var seqHeader = new Mocap.MocapChunkedSequenceHeader();

                    sequence.m_asfh = seqHeader;
                    // Each offset is the stream position before the sequence's data, so the first
                    // sequence starts at 0.
                    sequence.m_offset = (uint)writer.BaseStream.Position;

                    for (int j = 0; j < sequence.m_objectIndices.Count; j++)
                    {
                        seqHeader.m_objectIndices.Add((ushort)sequence.m_objectIndices[j]);
                    }

                    // The last argument evaluates to 16 × 8192 = 131072.
                    seqHeader.Write(writer, sequence.m_frames, (1 << 4) * (1 << 13));
                }
            }

            // Counts are cast to ushort, matching the header fields.
            m_header.m_numObjects = (ushort)m_bakedObjects.Count;
            m_header.m_numSequences = (ushort)m_sequences.Count;
            m_header.m_objects = m_bakedObjects;

            m_header.m_sequenceIds = new List<string>(m_sequences.Count);
            m_header.m_sequenceOffsets = new List<uint>(m_sequences.Count);

            m_header.m_additiveData = true;
            m_header.m_dataVersion = CreateBakeVersionNumber();

            // Ids and offsets are added in the same order, so entry i of each list describes
            // sequence i.
            for (int i = 0; i < m_sequences.Count; i++)
            {
                m_header.m_sequenceIds.Add(m_sequences[i].m_sequenceId);
                m_header.m_sequenceOffsets.Add(m_sequences[i].m_offset);
            }

            // The header is written after the sequence file because it needs the offsets found
            // there.
            using (var writer = new BinaryWriter(File.Open(m_fileName + ".bytes", FileMode.Create)))
            {
                m_header.Write(writer);
            }

            _1A25B0A83.T_EF48DC26.Msg("Wrote test baked anim file " + m_fileName);
        }
    }
}
