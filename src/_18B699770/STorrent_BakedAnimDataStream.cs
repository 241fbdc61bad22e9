/*
 * Streams baked animation files through one asynchronous file loader, with at most one read in
 * flight at a time. Callers activate, load or unload sequences by file name, and each request
 * takes a slot from a fixed pool of sequence slots. Update is polled each frame: it checks the
 * read in flight, hands finished bytes to the sequence or data block that asked for them, and when
 * the stream is idle starts the next queued read. A sequence is read in two steps that share one
 * header buffer: first a 14-byte header, then the tables whose size that header reports. Queued
 * sequence headers are read before any chunk, and chunks for the active sequence are read before
 * older requests from inactive ones.
 */
using System;
using System.IO;
using _169E4A3E;
using _1A25B0A83;
using UnityEngine;

namespace _18B699770
{
    /// <summary>
    /// Stream processor for baked animation data. Queues the reads of sequence headers, sequence tables and animation data chunks.
    /// </summary>
    public class T_6BE98BF
    {
        public const int c_maxActiveChunks = 3;

        private const int c_readAheadChunks = 3;
        /// <summary>
        /// Size of the data block pool built in Init; _14D2631A returns null once no block in it is
        /// kAvailable.
        /// </summary>
        private const int c_numDataBlocks = 5;
        private const int c_chunkBufferSize = 0x1B41E;
        private const int c_chunkHeaderSize = 5;

        /// <summary>
        /// Three sequence slots, created in Init; LoadSequence reuses a slot only when its state is
        /// kAvailable.
        /// </summary>
        private Mocap.SequenceInfo[] m_sequences;
        private T_13A63484[] m_dataBlocks;

        private T_38770746 m_loader; // stream loader

        /// <summary>
        /// Only one sequence can be in its header or table read at a time, because both phases
        /// share m_fileLoader and m_headerBuffer; Update's completion branches act on this field.
        /// </summary>
        private Mocap.SequenceInfo m_headerSequence; // used for header loading
        /// <summary>
        /// Block whose chunk read is in flight; Update calls Loaded on it when the read completes,
        /// then clears this field.
        /// </summary>
        private T_13A63484 m_loadingBlock;
        private Mocap.SequenceInfo m_activeSequence; // to quickly check if this is the current one

        private CriFsBinder m_fileSystem;
        private CriFsLoader m_fileLoader;

        /// <summary>
        /// Stream state. Any value other than kIdle means m_fileLoader has an outstanding read, and
        /// Update starts a new read only from kIdle.
        /// </summary>
        internal State _1DF039324 = State.kIdle;

        private bool m_initialized = false;

        /// <summary>
        /// Receives both header-phase reads for m_headerSequence; m_headerReader is re-pointed at
        /// it before each parse.
        /// </summary>
        private byte[] m_headerBuffer = new byte[0x1B41E];
        private FileReadBuffer m_headerReader = new FileReadBuffer();

        /// <summary>
        /// To simplify things, we queue all our reads
        /// </summary>
        internal enum State
        {
            kIdle = 0,
            kLoadingAnimDataChunk,
            kLoadingSequenceHeaderData,
            kLoadingSequenceTableData
        }

        public T_6BE98BF()
        {
        }

        /// <summary>
        /// Repeat calls return early because of m_initialized, so existing pools and loader objects
        /// are kept. Call it before any other method, because the pools stay null until it runs.
        /// </summary>
        public void Init()
        {
            if (m_initialized)
            {
                return;
            }
            m_initialized = true;
            m_fileSystem = new CriFsBinder();
            m_fileLoader = new CriFsLoader();

            m_dataBlocks = new T_13A63484[c_numDataBlocks];
            for (int i = 0; i < c_numDataBlocks; ++i)
            {
                m_dataBlocks[i] = new T_13A63484();
            }

            m_sequences = new Mocap.SequenceInfo[3];
            for (int i = 0; i < 3; ++i)
            {
                m_sequences[i] = new Mocap.SequenceInfo(this);
            }
        }

        /// <summary>
        /// Makes fsFile the sequence that SetSequenceTime drives and that chunk scheduling favours.
        /// The same name returns the current sequence unchanged, and a different name unloads the
        /// old sequence first. The result is null when LoadSequence finds no free slot, and in that
        /// case no sequence is active afterwards.
        /// </summary>
        public Mocap.SequenceInfo ActivateSequence(string fsFile)
        {
            if (m_activeSequence != null) 
            {
                if (m_activeSequence.m_fileName.Equals(fsFile))
                {
                    return m_activeSequence; // we're already loaded / loading this one
                }
                else
                {
                    // it's different - mark current one as inactive, and unload it
                    m_activeSequence.m_isActive = false;
                    m_activeSequence.Unload();
                }
            }
            m_activeSequence = null;
            m_activeSequence = LoadSequence(fsFile);
            if (m_activeSequence != null)
            {
                m_activeSequence.m_isActive = true;
            }
            return m_activeSequence;
        }

        /// <summary>
        /// A slot already holding fsFile is reused unless it is free or being cancelled, so
        /// duplicate requests share one slot. Otherwise the request is queued in the first
        /// kAvailable slot, marked inactive. Returns null when no slot is free. Example: with slots
        /// loading A, queued B and cancelling C, asking for C again returns null.
        /// </summary>
        public Mocap.SequenceInfo LoadSequence(string fsFile)
        {
            // check any that are loaded, or loading
            for (int i = 0; i < m_sequences.Length; ++i)
            {
                Mocap.SequenceInfo seq = m_sequences[i];
                if (seq.m_state != Mocap.SequenceInfo.State.kAvailable &&
                    seq.m_state != Mocap.SequenceInfo.State.kCancelLoading &&
                    seq.m_fileName.Equals(fsFile))
                {
                    return seq;
                }
            }

            // otherwise, queue one up.
            for (int i = 0; i < m_sequences.Length; ++i)
            {
                if (m_sequences[i].m_state == Mocap.SequenceInfo.State.kAvailable)
                {
                    m_sequences[i].QueueForLoad(fsFile);
                    m_sequences[i].m_isActive = false;
                    return m_sequences[i];
                }
            }
            // full, can't queue

            return null;
        }

        /// <summary>
        /// Acts on every slot whose file name matches, not only the first. Slots in a header or
        /// data read are only flagged kCancelLoading, because a read for them may still be in
        /// flight. A queued slot whose read hasn't started is unloaded at once.
        /// </summary>
        public void UnloadSequence(string fsFile)
        {
            // find the sequence and unload it
            for (int i = 0; i < m_sequences.Length; ++i)
            {
                Mocap.SequenceInfo seq = m_sequences[i];
                if (seq.m_fileName.Equals(fsFile))
                {
                    switch (seq.m_state)
                    {
                        case Mocap.SequenceInfo.State.kAvailable:
                        case Mocap.SequenceInfo.State.kCancelLoading:
                            break;
                        case Mocap.SequenceInfo.State.kLoadingHeader:
                        case Mocap.SequenceInfo.State.kLoadingData:
                            seq.m_state = Mocap.SequenceInfo.State.kCancelLoading;
                            break;
                        case Mocap.SequenceInfo.State.kLoadQueued:
                            seq.Unload();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first kAvailable block in pool order, or null when none is free.
        /// </summary>
        internal T_13A63484 _14D2631A()
        {
            for (int i = 0; i < m_dataBlocks.Length; i++)
            {
                if (m_dataBlocks[i]._1DF039324 == T_13A63484.State.kAvailable)
                {
                    return m_dataBlocks[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Forwards to the active sequence and returns its result; with no active sequence it
        /// returns 0.
        /// </summary>
        public float SetSequenceTime(float time)
        {
            if (m_activeSequence != null)
            {
                return m_activeSequence.SetTime(time);
            }
            return 0.0f;
        }

        /// <summary>
        /// Call once per frame. It first polls the outstanding read for the current state, then, if
        /// that left the stream idle, schedules the next read in the same call.
        /// </summary>
        public void Update()
        {
            if (_1DF039324 == State.kLoadingSequenceHeaderData)
            {
                switch (m_fileLoader.GetStatus())
                {
                    case CriFsLoader.Status.Complete:
                        m_headerReader.Setup(m_headerBuffer, 0);
                        m_headerSequence.HeaderLoaded(m_headerReader);
                        // The table read starts only if HeaderLoaded left the sequence in a state
                        // other than kAvailable.
                        if (m_headerSequence.m_state != Mocap.SequenceInfo.State.kAvailable)
                        {
                            _1DF039324 = State.kLoadingSequenceTableData;
                            // The tables start right after the header bytes the reader consumed,
                            // at Position(), and their length comes from the header just parsed.
                            m_fileLoader.Load(m_fileSystem, m_headerSequence.m_fileName, m_headerReader.Position(), m_headerSequence.m_sequenceHeader.TableSize(), m_headerBuffer);
                        }
                        break;
                    case CriFsLoader.Status.Loading:
                        break;
                    // On a load error the sequence's slot is freed and the next read can start.
                    default:
                        T_EF48DC26.Msg("Error with file load");
                        m_headerSequence.Unload();
                        _1DF039324 = State.kIdle;
                        break;
                }
            }
            else if (_1DF039324 == State.kLoadingSequenceTableData)
            {
                switch (m_fileLoader.GetStatus())
                {
                    case CriFsLoader.Status.Complete:
                    {
                        // Parsing starts at index 14, the length of the header read issued when
                        // this sequence was scheduled.
                        m_headerReader.Setup(m_headerBuffer, 14);
                        m_headerSequence.TablesLoaded(m_headerReader);
                        _1DF039324 = State.kIdle;
                        break;
                    }
                    case CriFsLoader.Status.Loading:
                        break;
                    default:
                        T_EF48DC26.Msg("Error with file load");
                        m_headerSequence.Unload();
                        _1DF039324 = State.kIdle;
                        break;
                }
            }
            else if (_1DF039324 == State.kLoadingAnimDataChunk)
            {
                switch (m_fileLoader.GetStatus())
                {
                    case CriFsLoader.Status.Complete:
                        m_loadingBlock.Loaded();
                        m_loadingBlock = null;
                        _1DF039324 = State.kIdle;
                        break;
                    case CriFsLoader.Status.Loading:
                        break;
                    default:
                        T_EF48DC26.Msg("Error with file load");
                        break;
                }
            }

            /* Now, see if there's still anything in queue.
                * if so, send it out to be loaded
                *      sequence headers first, then animation data chunks (active sequence, then oldest request)
                */
            if (_1DF039324 == State.kIdle)
            {
                // Starts one past the current frame, so any request stamped on or before this
                // frame beats it. The strict < comparison keeps the earliest slot when two stamps
                // tie.
                int minVal = UnityEngine.Time.frameCount + 1;

                // see if there's queued sequences to load.
                Mocap.SequenceInfo nextSequence = null;
                for (int i = 0; i < m_sequences.Length; ++i)
                {
                    Mocap.SequenceInfo seq = m_sequences[i];
                    if (seq.m_state == Mocap.SequenceInfo.State.kLoadQueued && seq.m_queuedFrame < minVal)
                    {
                        nextSequence = seq;
                        minVal = seq.m_queuedFrame;
                    }
                }
                if (nextSequence != null)
                {
                    _1DF039324 = State.kLoadingSequenceHeaderData;
                    nextSequence.m_state = Mocap.SequenceInfo.State.kLoadingHeader;
                    m_headerSequence = nextSequence;
                    // The header phase always reads a fixed 14 bytes from file offset 0.
                    m_fileLoader.Load(m_fileSystem, nextSequence.m_fileName, 0, 14, m_headerBuffer); // load header
                }
                else
                {
                    minVal = UnityEngine.Time.frameCount + 1;
                    T_13A63484 nextBlock = null;
                    for (int i = 0; i < m_dataBlocks.Length; ++i)
                    {
                        T_13A63484 block = m_dataBlocks[i];
                        if (block._1DF039324 == T_13A63484.State.kQueuedForLoad)
                        {
                            bool flag = false;
                            // Between two blocks of differing activity, the block of the active
                            // sequence wins whatever its age; otherwise the lower queued frame
                            // wins. Example: an inactive block at 10 is picked, then an active
                            // block at 50 replaces it and minVal becomes 50, and a later inactive
                            // block at 5 still loses.
                            if (nextBlock != null && nextBlock.m_sequenceInfo.m_isActive != block.m_sequenceInfo.m_isActive)
                            {
                                flag = block.m_sequenceInfo.m_isActive;
                            } else
                            {
                                flag = block._1A7C6B719 < minVal;
                            }
                            if (flag)
                            {
                                nextBlock = block;
                                minVal = block._1A7C6B719;
                            }
                        }
                    }

                    if (nextBlock != null)
                    {
                        _1DF039324 = State.kLoadingAnimDataChunk;
                        nextBlock._1DF039324 = T_13A63484.State.kLoading;
                        m_loadingBlock = nextBlock;
                        // The chunk is read from its table entry's file offset and size into the
                        // block's own buffer.
                        m_fileLoader.Load(m_fileSystem, m_loadingBlock.m_sequenceInfo.m_fileName, m_loadingBlock.m_chunkEntry.m_offset, m_loadingBlock.m_chunkEntry.m_chunkSize, m_loadingBlock.m_dataBuffer);
                    }
                }
            }
        }

        /// <summary>
        /// A block that is mid-read is only flagged for cancel by Unload, and Loaded frees it when
        /// the read completes.
        /// </summary>
        internal void _1A2F5C064(T_13A63484 block)
        {
            block.Unload();
        }
    }

    /// <summary>
    /// A buffer holding one chunk of animation data for a sequence.
    /// </summary>
    public class T_13A63484
    {
        public Mocap.SequenceInfo m_sequenceInfo;
        public Mocap.ChunkEntry m_chunkEntry;
        /// <summary>
        /// Set to kLoading by the stream's Update and changed by Loaded and Unload here; the stream
        /// only hands out blocks that are kAvailable.
        /// </summary>
        internal State _1DF039324;
        /// <summary>
        /// Frame stamp compared against the stream's minVal; among blocks of equal activity the
        /// lowest value is read first.
        /// </summary>
        internal int _1A7C6B719;
        public byte[] m_dataBuffer = new byte[131072];
        private FileReadBuffer m_reader = new FileReadBuffer();

        public T_13A63484()
        {
        }

        /// <summary>
        /// Called by the stream when this block's read completes. A block unloaded during the read
        /// (kCancelLoading) goes straight back to kAvailable and its bytes are dropped. Otherwise
        /// the reader is set up over the buffer and the block becomes kInUse.
        /// </summary>
        public void Loaded()
        {
            if (_1DF039324 == State.kCancelLoading)
            {
                _1DF039324 = State.kAvailable;
            }
            else
            {
                m_reader.Setup(m_dataBuffer, (int)m_chunkEntry.m_offset);
                _1DF039324 = State.kInUse;
            }
        }

        /// <summary>
        /// Any state other than kLoading, including kQueuedForLoad, frees the block at once. A
        /// block that is loading is left for Loaded to free.
        /// </summary>
        public void Unload()
        {
            if (_1DF039324 == State.kLoading)
            {
                _1DF039324 = State.kCancelLoading;
            }
            else
            {
                _1DF039324 = State.kAvailable;
            }
        }

        internal enum State
        {
            kAvailable = 0,
            kInUse = 1,
            kQueuedForLoad = 2,
            kLoading = 3,
            kCancelLoading = 4
        }
    }
}
