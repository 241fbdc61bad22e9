/*
 * Defines the binary layout of baked motion-capture files and the runtime state of one sequence
 * that is streamed in chunks. A MocapSequenceFileHeader lists the objects, sequence ids and
 * sequence offsets. Each sequence has a MocapChunkedSequenceHeader, then chunk and frame tables,
 * then per-frame records built from FilmFrameEntry and FilmObjectEntry with compressed
 * translations and rotations. SequenceInfo moves through its states as the header and tables
 * arrive; on each SetTime it frees chunks already played and queues the next chunk into one of
 * three slots. FileReadBuffer reads these structures from a byte array in the order BinaryWriter
 * writes them.
 */
namespace Mocap
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.IO;
	
	/// <summary>
	/// Runtime state for one chunked sequence. QueueForLoad, HeaderLoaded and TablesLoaded advance
	/// its State. SetTime then drives chunk streaming using the chunk table held in
	/// m_sequenceHeader.
	/// </summary>
	public class SequenceInfo
	{
	    /// <summary>
	    /// Of these values, the methods shown set kLoadQueued in QueueForLoad, kLoadingData in
	    /// HeaderLoaded, kInUse in TablesLoaded and kAvailable in Unload. If the state is
	    /// kCancelLoading when HeaderLoaded or TablesLoaded runs, the sequence unloads instead of
	    /// advancing.
	    /// </summary>
	    internal enum State
	    {
	        kAvailable = 0,
	        kInUse,
	        kLoadQueued,
	        kLoadingHeader,
	        kLoadingData,
	        kCancelLoading,
	    }
	
	    internal State m_state = State.kAvailable;
	    /// <summary>
	    /// Value of Time.frameCount when QueueForLoad ran.
	    /// </summary>
	    internal int m_queuedFrame;
		internal string m_fileName;
		public MocapChunkedSequenceHeader m_sequenceHeader = new MocapChunkedSequenceHeader();
		private _18B699770.T_6BE98BF m_mocapData;
		/// <summary>
		/// Index into m_sequenceHeader.m_chunkEntries of the last chunk queued. -1 means none, so
		/// the first LoadNextChunk queues chunk 0. Chunks are only ever queued in increasing order.
		/// </summary>
		private int m_loadedChunkIndex = -1;
		/// <summary>
		/// Fixed slots for chunks. At most three chunks of this sequence are queued or resident at
		/// a time, and a null slot is free.
		/// </summary>
		private _18B699770.T_13A63484[] m_loadedChunks = new _18B699770.T_13A63484[3];
		internal bool m_releaseFromMemory;
		// Set while this sequence is the stream's active one; its blocks load first.
		internal bool m_isActive;
		private int m_currentFrame;
	
		public SequenceInfo(_18B699770.T_6BE98BF mocapData)
		{
		    m_mocapData = mocapData;
		}
	
	    public void QueueForLoad(string fileName)
	    {
	        m_state = State.kLoadQueued;
	        m_fileName = fileName;
	        m_queuedFrame = Time.frameCount;
	    }
	
	    public void Unload()
	    {
	        // Each chunk is unloaded directly rather than through m_mocapData.ReleaseChunk, which
	        // SetTime uses. m_loadedChunkIndex is reset so the next load starts from the first chunk.
	        for(int i = 0; i < m_loadedChunks.Length; i++)
	        {
	            if (m_loadedChunks[i] != null)
	            {
	                m_loadedChunks[i].Unload();
	                m_loadedChunks[i] = null;
	            }
	        }
	        m_fileName = string.Empty;
	        m_state = State.kAvailable;
	        m_loadedChunkIndex = -1;
	    }
	
	    /// <summary>
	    /// Returns -1 while any loading state is active and 0 for kAvailable or kCancelLoading.
	    /// Only kInUse updates the playback frame, frees passed chunks and may queue one more
	    /// chunk. In that case it returns the seconds left until the last frame.
	    /// </summary>
	    public float SetTime(float time) //pass seconds
	    {
	        switch (m_state)
	        {
	            case State.kLoadQueued:
	            case State.kLoadingHeader:
	            case State.kLoadingData:
	                {
	                    return -1.0f;
	                }
	            case State.kInUse:
	                {
	                    break;
	                }
	            default:
	                {
	                    return 0.0f;
	                }
	        }
	
	        // Assumes 60 frames per second. Example: 120 frames and time 1.5 give frame 90 and
	        // return (119 - 90) / 60, about 0.483 s. Time 5.0 gives frame 300, which is clamped to
	        // 119 and returns 0.
	        m_currentFrame = Mathf.FloorToInt(time * 60.0f); // (seconds * num frames per sec) = frame number
	        if (m_currentFrame >= m_sequenceHeader.m_numFrames)
	        {
	            m_currentFrame = m_sequenceHeader.m_numFrames - 1;
	        }
	
	        float timeRemaining = ((float)(m_sequenceHeader.m_numFrames - 1 - m_currentFrame) / 60.0f);
	
	        //remove unused
	        for(int i = 0; i < m_loadedChunks.Length; i++)
	        {
	            _18B699770.T_13A63484 chunk = m_loadedChunks[i];
	            // A chunk is freed only once every frame it covers lies before the current frame.
	            // It is handed back to m_mocapData, and its slot is cleared for LoadNextChunk to
	            // reuse.
	            if (chunk != null && chunk.m_chunkEntry.m_lastFrame < m_currentFrame)
	            {
	                m_mocapData._1A2F5C064(chunk);
	                m_loadedChunks[i] = null;
	            }
	        }
	
	        // At most one chunk is queued per call, so filling all three slots takes several
	        // calls. TablesLoaded makes the first call.
	        LoadNextChunk();
	
	        return timeRemaining;
	    }
	
	    /// <summary>
	    /// Queues the chunk after m_loadedChunkIndex into the first free slot. It does nothing when
	    /// the final chunk is already queued or when all three slots are taken. The chunk object
	    /// comes from m_mocapData and is marked kQueuedForLoad, stamped with the current frame
	    /// count and linked back to this sequence.
	    /// </summary>
	    private void LoadNextChunk()
	    {
	        // add a new chunk if there are free slots and the last part of the sequence isn't loaded
	        if (m_loadedChunkIndex >= m_sequenceHeader.m_numChunks - 1)
	        {
	            return;
	        }
	
	        int freeChunkSlotIndex = -1;
	        for(int i = 0; i < m_loadedChunks.Length; i++)
	        {
	            if (m_loadedChunks[i] == null)
	            {
	                freeChunkSlotIndex = i;
	                break;
	            }
	        }
	        if (freeChunkSlotIndex == -1)
	        {
	            return;
	        }
	
	        // The index is advanced only after a free slot is found, so a full slot array never
	        // skips a chunk.
	        ++m_loadedChunkIndex;
	        ChunkEntry chunkEntry = m_sequenceHeader.m_chunkEntries[m_loadedChunkIndex];
	
	        // add chunk to the load queue
	        _18B699770.T_13A63484 chunk = m_mocapData._14D2631A();
	        chunk._1DF039324 = _18B699770.T_13A63484.State.kQueuedForLoad;
	        chunk._1A7C6B719 = Time.frameCount;
	        chunk.m_chunkEntry = chunkEntry;
	        chunk.m_sequenceInfo = this;
	        m_loadedChunks[freeChunkSlotIndex] = chunk;
	
	        _1A25B0A83.T_EF48DC26.Msg("Load Chunk");
	    }
	
	    /// <summary>
	    /// Consumes the fixed header portion. It must run before TablesLoaded, because ReadTables
	    /// needs the chunk and frame counts read here.
	    /// </summary>
	    public void HeaderLoaded(FileReadBuffer reader)
	    {
	        if (m_state == State.kCancelLoading)
	        {
	            Unload();
	        }
	        else
	        {
	            m_sequenceHeader.ReadHeader(reader);
	            m_state = State.kLoadingData;
	        }
	    }
	
	    /// <summary>
	    /// Reading the tables makes the sequence usable. The state becomes kInUse and the first
	    /// chunk is queued at once, without waiting for SetTime.
	    /// </summary>
	    public void TablesLoaded(FileReadBuffer reader)
	    {
	        if (m_state == State.kCancelLoading)
	        {
	            Unload();
	        }
	        else
	        {
	            m_sequenceHeader.ReadTables(reader);
	            m_state = State.kInUse;

				LoadNextChunk();
	        }

	    }

	}
	
	/// <summary>
	/// One baked object: its name, a 16-bit sequence count and a list of sequence names. Write and
	/// Read handle the fields in the same order.
	/// </summary>
	public class BakedSequenceObject
	{
		public BakedSequenceObject()
		{
		}
	
	    internal string m_name;
	    internal ushort m_sequenceCount;
	    internal List<string> m_sequenceNames;
	
		public void Write(System.IO.BinaryWriter writer)
		{
			writer.Write(m_name);
			writer.Write(m_sequenceCount);
			
			// The list length is written as a separate 32-bit count, apart from m_sequenceCount,
			// and Read uses this count to size the list.
			writer.Write(m_sequenceNames.Count);
			for (int i = 0; i < m_sequenceNames.Count; i++)
			{
				writer.Write(m_sequenceNames[i]);
			}
		}
	
	    public void Read(FileReadBuffer reader)
	    {
	        m_name = reader.ReadString();
	        m_sequenceCount = reader.ReadUInt16();
	
	        int count = reader.ReadInt32();
	        m_sequenceNames = new List<string>(count);
	        for (int i = 0; i < count; i++)
	        {
	            m_sequenceNames.Add(reader.ReadString());
	        }
	    }
	}
	
	/// <summary>
	/// Top-level header of a baked file. From version 1 on it starts with a 4-byte marker, a 16-bit
	/// version and an additive flag. After these come the object and sequence counts, the objects,
	/// the sequence ids and one 32-bit offset per sequence.
	/// </summary>
	public class MocapSequenceFileHeader
	{
		public MocapSequenceFileHeader()
		{
		}
	
		public List<BakedSequenceObject> m_objects;
		public List<string> m_sequenceIds;
		public List<uint> m_sequenceOffsets; //sequence data offsets

	    public ushort m_numObjects;
	    public ushort m_numSequences;
	
		public bool m_additiveData = false; // true if this file only contains additive animations, typically set to true if this is a weaponlib
	
		public ushort m_dataVersion; //1 supports additive data. 0 is the original implementation
	
		public void Write(System.IO.BinaryWriter writer)
		{
			// prepend data with "VER" and data structure version
			if (m_dataVersion >= 1)
			{
				// Marker bytes that QueryHeaderVersion compares byte by byte. Version 0 files have
				// no marker and start directly with m_numObjects.
				writer.Write((byte)86);
				writer.Write((byte)69);
				writer.Write((byte)82);
				writer.Write((byte)170);
				writer.Write(m_dataVersion);
			}
			
			// is this bake additive animations only
			if (m_dataVersion >= 1)
			{
				writer.Write(m_additiveData);
			}
			
			// Read loops using these counts rather than the list lengths. m_numObjects must equal
			// m_objects.Count, and m_numSequences must equal the counts of m_sequenceIds and
			// m_sequenceOffsets, or the reader falls out of step.
			writer.Write(m_numObjects);
			writer.Write(m_numSequences);
			
			for (int i = 0; i < m_objects.Count; i++)
			{
				m_objects[i].Write(writer);
			}
			
			for (int i = 0; i < m_sequenceIds.Count; i++)
			{
				writer.Write(m_sequenceIds[i]);
			}
			
			//write sequence offsets
			for (int i = 0; i < m_sequenceOffsets.Count; i++)
			{
				writer.Write(m_sequenceOffsets[i]);
			}
		}
		
		/// <summary>
		/// Returns the version and leaves the reader just after it when the buffer starts with the
		/// marker. Otherwise it rewinds to the start and returns 0. A null reader or one shorter
		/// than 4 bytes also yields 0.
		/// </summary>
		private static ushort QueryHeaderVersion(FileReadBuffer reader)
		{
			// check for the current version of file format
			if (reader == null || reader.Length() < 4) // less than 4 bytes, there is no version info
			{
				return 0;
			}
			
			// The marker is always looked for at the very start of the buffer, so the header must
			// be the first data in the reader.
			reader.Rewind();
			if (reader.ReadByte() == 86 && reader.ReadByte() == 69 && reader.ReadByte() == 82 && reader.ReadByte() == 170) // VER
			{
				return reader.ReadUInt16();
			}
			
			//revert to default (assume version 0)
			reader.Rewind();
			return 0;
		}
	
	    /// <summary>
	    /// Mirrors Write. The version decides whether an additive flag byte precedes the counts,
	    /// and the three lists are then rebuilt in the written order.
	    /// </summary>
	    public void Read(FileReadBuffer reader)
	    {
	        // read in and verify the file format version of the imported bake
	        m_dataVersion = QueryHeaderVersion(reader);
			
			// check for additive data
			if (m_dataVersion >= 1) // data structure version 1 supports isAdditiveData
			{
				m_additiveData = reader.ReadBool();
			}
	
	        m_numObjects = reader.ReadUInt16();
	        m_numSequences = reader.ReadUInt16();
	
	        m_objects = new List<BakedSequenceObject>((int)m_numObjects);
	        for (int i = 0; i < m_numObjects; i++)
	        {
	            BakedSequenceObject obj = new BakedSequenceObject();
	            obj.Read(reader);
	            m_objects.Add(obj);
	        }
			
	        m_sequenceIds = new List<string>((int)m_numSequences);
	        for (int i = 0; i < m_numSequences; i++)
	        {
	            m_sequenceIds.Add(reader.ReadString());
	        }
			
	        m_sequenceOffsets = new List<uint>((int)m_numSequences);
	        for (int i = 0; i < m_numSequences; i++)
	        {
	            m_sequenceOffsets.Add(reader.ReadUInt32());
	        }
	    }
	}
	
	/// <summary>
	/// Per-sequence header: fixed fields, object indices, then a table of ChunkEntry records and a
	/// table of FrameEntry records. Entries are taken from pools so that loading a header again
	/// reuses objects.
	/// </summary>
	public class MocapChunkedSequenceHeader
	{
	    public uint m_headerSize; //header size (bytes)
	    public ushort m_numChunks; 
	    public ushort m_numFrames;
	    public uint m_largestFrame;
		public ushort m_numObjects;
		public FastList<ushort> m_objectIndices = new FastList<ushort>();
	
	    public FastList<ChunkEntry> m_chunkEntries = new FastList<ChunkEntry>();
		public T_84BBCC44<ChunkEntry> m_chunkPool = new T_84BBCC44<ChunkEntry>();
		public FastList<FrameEntry> m_frameEntries = new FastList<FrameEntry>();
	    public T_84BBCC44<FrameEntry> m_framePool = new T_84BBCC44<FrameEntry>();
	    public FastList<int> m_cameraCutFrames = new FastList<int>();
	
	    public const int c_maxChunkSIze = 131072;
	
	    /// <summary>
	    /// Bytes in the fixed part written by Write: 4 (header size) + 4 (largest frame) + 2
	    /// (chunks) + 2 (frames) + 2 (objects) = 14.
	    /// </summary>
	    public const int c_structSize = 14;
	
		/// <summary>
		/// Buffers are allocated only when still null, so a second call never resizes existing
		/// storage.
		/// </summary>
		public void SetInitialSize(int chunkCapacity, int frameCapacity)
		{
		    if (m_chunkEntries.buffer == null)
		    {
		        m_chunkEntries.buffer = new ChunkEntry[chunkCapacity];
		    }
			
		    if (m_frameEntries.buffer == null)
		    {
		        m_frameEntries.buffer = new FrameEntry[frameCapacity];
		    }
		}
	
	    /// <summary>
	    /// Reads header then tables in one pass. SequenceInfo instead calls ReadHeader and
	    /// ReadTables separately as the data arrives.
	    /// </summary>
	    public void Read(FileReadBuffer reader)
	    {
	        ReadHeader(reader);
	        ReadTables(reader);
	    }

	    /// <summary>
	    /// Bytes ReadTables consumes. Example: 2 chunks and 100 frames take 2*12 + 100*6 = 624
	    /// bytes. Object indices and the fixed fields are not included.
	    /// </summary>
	    public int TableSize()
	    {
	        return m_numChunks * ChunkEntry.c_structSize + m_numFrames * FrameEntry.c_structSize;
	    }

	    public void ReadHeader(FileReadBuffer reader)
	    {
	        m_headerSize = reader.ReadUInt32();
	        m_largestFrame = reader.ReadUInt32();
	        m_numChunks = reader.ReadUInt16();
	        m_numFrames = reader.ReadUInt16();
			m_numObjects = reader.ReadUInt16();
			// The index list is cleared first, so reading into a reused header replaces the old
			// indices rather than appending to them.
			m_objectIndices.Clear();
	        for (int i = 0; i < m_numObjects; i++)
			{
				m_objectIndices.Add((ushort)reader.ReadInt16());
			}
	
	        //make sure the list is clear
	        m_chunkEntries.Clear();
			// Pooled entries are released here, so entries handed out by an earlier ReadTables
			// must no longer be held by anyone.
			m_chunkPool.FreeAll();
	        m_frameEntries.Clear();
	        m_framePool.FreeAll();
	    }
	    /// <summary>
	    /// Uses the counts from ReadHeader. Entries are added to the lists before being filled, and
	    /// all chunk records come before all frame records, matching Write.
	    /// </summary>
	    public void ReadTables(FileReadBuffer reader)
	    {
	        for (int i = 0; i < m_numChunks; i++)
	        {
	            ChunkEntry chunk = m_chunkPool.ReserveObject().Value;
	            m_chunkEntries.Add(chunk);
	            chunk.Read(reader);
	        }
	
	        for (int i = 0; i < m_numFrames; i++)
	        {
	            FrameEntry frame = m_framePool.ReserveObject().Value;
	            m_frameEntries.Add(frame);
	            frame.Read(reader);
	        }
	    }
	
		/// <summary>
		/// Builds the chunk and frame tables from the frames and writes the header and tables. It
		/// then writes the frame data. A new chunk starts when adding a frame would push the
		/// current chunk past maxChunkSize. frames must be non-empty.
		/// </summary>
		public void Write(System.IO.BinaryWriter writer, List<FilmFrameEntry> frames, uint maxChunkSize)
		{
			// Offsets start at the stream position before the header. m_headerSize is added later
			// so that they point into the frame data written after the tables.
			uint offset = (uint)writer.BaseStream.Position;
			ChunkEntry chunkEntry = new ChunkEntry();
			chunkEntry.m_offset = offset;
			chunkEntry.m_firstFrame = frames[0].frameNum;
			m_chunkEntries.Add(chunkEntry);
			m_largestFrame = 0;
	
			for (int i = 0; i < frames.Count; i++)
			{
				uint size = frames[i].size;
				FrameEntry frameEntry = new FrameEntry();
				// The frame is tagged with its chunk after the split check runs, so a frame that
				// overflows the chunk takes the index of the new chunk that holds its bytes.
				frameEntry.m_offset = offset;
	            m_frameEntries.Add(frameEntry);
	            if (size > m_largestFrame)
	            {
	                m_largestFrame = (ushort)size;
	            }
	
	            chunkEntry.m_lastFrame = (ushort)i;
	            // Example with maxChunkSize 100 and two frames of 60 bytes: frame 0 goes into
	            // chunk 0. For frame 1, 60 + 60 > 100, so chunk 1 starts at offset +60 and frame 1
	            // gets chunk index 1.
	            if (chunkEntry.m_chunkSize + size > maxChunkSize)
	            {
	                chunkEntry = new ChunkEntry();
	                chunkEntry.m_offset = offset;
	                chunkEntry.m_firstFrame = (ushort)i;
	                m_chunkEntries.Add(chunkEntry);
	            }
	
	            frameEntry.m_chunkIndex = (ushort)(m_chunkEntries.size - 1);
	            chunkEntry.m_chunkSize += size;
	            offset += size;
	        }
	
	        m_numChunks = (ushort)m_chunkEntries.size;
	        m_numFrames = (ushort)m_frameEntries.size;
			m_numObjects = (ushort)m_objectIndices.size;
	
	        // Header size counts the tables, the object indices and the 14 fixed bytes. Example: 1
	        // chunk, 10 frames and 2 objects give 12 + 60 + 4 + 14 = 90.
	        m_headerSize =
	                (uint)(m_numChunks * ChunkEntry.c_structSize +
	                m_numFrames * FrameEntry.c_structSize +
					m_numObjects * sizeof(ushort) +
	                MocapChunkedSequenceHeader.c_structSize);
	
	        writer.Write(m_headerSize); // header size, this doesn't change
	        writer.Write(m_largestFrame); // largest frame that we are writing out, don't change
	        writer.Write(m_numChunks); //num chunks 
	        writer.Write(m_numFrames); // num frames
	        writer.Write(m_numObjects); // num objects
			for (int i = 0; i < m_objectIndices.size; i++) //write m_objectIndices
			{
				writer.Write(m_objectIndices[i]);
			}
			
	        // the data for the frames is after the table of contents
	
	        for (int i = 0; i < m_chunkEntries.size; i++)
	        {
	            // Converts the stream-relative offsets collected above into positions after the
	            // header. The tables are written with these adjusted values.
	            m_chunkEntries[i].m_offset += m_headerSize;
	            m_chunkEntries[i].Write(writer);
	        }
			
	        for (int i = 0; i < m_frameEntries.size; i++)
	        {
	            m_frameEntries[i].m_offset += m_headerSize;
	            m_frameEntries[i].Write(writer);
	        }

	        long position = writer.BaseStream.Position;
	        // After the tables, the stream should sit exactly where frame 0's data begins. A
	        // mismatch means the m_headerSize arithmetic disagrees with the bytes actually
	        // written.
	        if(m_frameEntries[0].m_offset != (uint)position)
	        {
	            _1A25B0A83.T_EF48DC26.ErrorMsg("Error, you're baking code isn't so great");
	        }
			
			// write all animation data
			for(int i = 0; i < frames.Count; ++i)
			{
				// Frame data follows in list order, so each frame's recorded offset matches where
				// its bytes land, provided frames[i].size equals what Write emits.
				frames[i].Write(writer);
			}
	    }
		
	}
	
	/// <summary>
	/// One frame record: a 16-bit frame number and a 32-bit word packing the byte size with the
	/// object count, followed by the objects' data.
	/// </summary>
	public class FilmFrameEntry
	{
		private ushort m_frameNum;
		private uint m_sizeAndObjects;
		
		public const int c_structSize = 6;  //(ushort) frame number + (uint) size and number of objects
		public List<FilmObjectEntry> m_data;
	
	    public ushort frameNum
	    {
	        get { return m_frameNum; }
	        set { m_frameNum = value; }
	    }
	
	    /// <summary>
	    /// Example: size 300 and 5 objects pack to (300 &lt;&lt; 8) | 5 = 76805. The size setter
	    /// keeps the low 8 bits, and value &lt;&lt; 8 drops bits above 24.
	    /// </summary>
	    public uint size //upper 24 bits of m_sizeAndObjects
	    {
	        get { return (m_sizeAndObjects >> 8) & 0xffffff; }
	        set { m_sizeAndObjects = ((value << 8) | (m_sizeAndObjects & 0xff)); }
	    }
	
	    public uint numObjects //lower 8 bits of m_sizeAndObjects
	    {
	        get { return m_sizeAndObjects & 0xff; }
	        set { m_sizeAndObjects = (value  | (m_sizeAndObjects & 0xffffff00)); }
	    }
	
		public FilmFrameEntry()
		{
		}
	
		/// <summary>
		/// Reads only the 6-byte frame header. The object data after it is not read here.
		/// </summary>
		public void Read(FileReadBuffer reader)
		{
			m_frameNum = reader.ReadUInt16();
			m_sizeAndObjects = reader.ReadUInt32();
		}
	
		/// <summary>
		/// Writes the packed header then every object's data. m_data must be set before this is
		/// called.
		/// </summary>
		public void Write(System.IO.BinaryWriter writer)
		{
			writer.Write(m_frameNum);
			writer.Write(m_sizeAndObjects);

			for (int i = 0; i < m_data.Count; i++)
			{
				m_data[i].Write(writer);
			}
		}
	}

	/// <summary>
	/// Per-object animation data. m_data holds 12 bytes per frame: three 16-bit translation values
	/// at bytes 0 to 5, then a 6-byte packed rotation at bytes 6 to 11.
	/// </summary>
	public class FilmObjectEntry
	{
		/// <summary>
		/// Translations are stored as value * 3200 rounded to a short. Example: 1.25 becomes 4000,
		/// and the range is about ±10.24.
		/// </summary>
		private const float c_translateScale = 32 * 100;
		private const float c_rotationScale = 23168f;

		private byte[] m_rotationBuffer = new byte[6];

		public FilmObjectEntry()
		{
		}
		public const int c_structSize = 4;//sizeof(ushort) * 2;
		public ushort m_objIndex = 0;
		public ushort m_size;

		public byte[] m_data;

		/// <summary>
		/// Reads only the object index and size. The per-frame values are read with ReadTranslate
		/// and ReadRotate.
		/// </summary>
		public void Read(FileReadBuffer reader)
		{
			m_objIndex = reader.ReadUInt16();
			m_size = reader.ReadUInt16();
		}

		public void Write(BinaryWriter writer)
		{
			writer.Write(m_objIndex);
			writer.Write(m_size);
			writer.Write(m_data);
		}

		/// <summary>
		/// Allocates 12 bytes per frame. It must be called before SetTranslate or SetRotate, which
		/// index into m_data.
		/// </summary>
		public void Init(int frameCount)
		{
			m_data = new byte[frameCount * 12];
		}

		/// <summary>
		/// Values outside the short range are reported and then truncated by the cast. Byte order
		/// comes from BitConverter, which is the same source FileReadBuffer uses to read them back.
		/// </summary>
		void WriteShort(int intValue, int offset)
		{
			if (intValue > short.MaxValue || intValue < short.MinValue)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Error, a short value is out of range");
			}
			short value = (short)intValue;
			var bytes = System.BitConverter.GetBytes(value);
			m_data[offset + 0] = bytes[0];
			m_data[offset + 1] = bytes[1];
		}

		private float ReadCompressedShortTranslate(FileReadBuffer reader)
		{
			short value = reader.ReadInt16();
			var floatvalue = (float)value;
			floatvalue /= c_translateScale;
			return floatvalue;
		}

		/// <summary>
		/// Writes the scaled x, y and z as shorts at bytes index*12, +2 and +4. Each WriteShort
		/// reports values outside the short range.
		/// </summary>
		public void SetTranslate(UnityEngine.Vector3 translate, int index)
		{
			int intVal = index * 12;
			int val1 = Mathf.RoundToInt(translate.x * c_translateScale);
			int val2 = Mathf.RoundToInt(translate.y * c_translateScale);
			int val3 = Mathf.RoundToInt(translate.z * c_translateScale);
			WriteShort(val1, intVal);
			intVal += 2;
			WriteShort(val2, intVal);
			intVal += 2;
			WriteShort(val3, intVal);
			intVal += 2;
		}

		/// <summary>
		/// Packs a 15-bit field into the 6-byte buffer. Field 0 uses bits 0 to 14, field 1 bits 15
		/// to 29 and field 2 bits 30 to 44. Bytes 1 and 3 are shared, so fields must be written in
		/// index order, with byte 1 and byte 3 using |= after the earlier write.
		/// </summary>
		void WriteQuatComponent(ref byte[] buffer, float value, int index)
		{
			int intValue = Mathf.RoundToInt(value * c_rotationScale);
			if (intValue > 16383 || intValue < -16384)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Error, a 15 bit short value is out of range");
			}

			uint result = (uint)intValue;
			if (index == 0)
			{
				buffer[0] = (byte)((result & 0xff));
				buffer[1] = (byte)((result >> 8) & 0x7f);
			}
			else if (index == 1)
			{
				buffer[1] |= (byte)((result & 0x1) << 7);
				buffer[2] = (byte)((result >> 1));
				buffer[3] = (byte)((result >> 9) & 0x3f);
			}
			else if (index == 2)
			{
				buffer[3] |= (byte)((result & 0x3) << 6);
				buffer[4] = (byte)((result >> 2));
				buffer[5] = (byte)((result >> 10) & 0x1f);
			}
		}

		/// <summary>
		/// Reassembles the 15-bit field for index using the same bit positions WriteQuatComponent
		/// uses, and divides by c_rotationScale.
		/// </summary>
		float ReadQuatComponent(byte[] buffer, int index)
		{
			uint result = 0;
			if (index == 0)
			{
				result = (uint)(buffer[0] | (buffer[1] & 0x7f) << 8);
			}
			else if (index == 1)
			{
				result = (uint)((((buffer[1] & 0x80) >> 7) & 0x1) | (buffer[2] << 1) | ((buffer[3] & 0x3f) << 9));
			}
			else if (index == 2)
			{
				result = (uint)((((buffer[3] & 0xc0) >> 6) & 0x3) | (buffer[4] << 2) | ((buffer[5] & 0x1f) << 10));
			}

			// Bit 14 is the field's sign bit. When it is set, bit 15 is also set and the value is
			// decremented before the cast to short.
			if ((result & 0x4000) == 0x4000)
			{
				result |= 0x8000;
				--result;
			}

			var signedValue = (short)result;
			float value = (float)signedValue;

			value /= c_rotationScale;

			return value;
		}

		/// <summary>
		/// Stores a rotation as the three components other than the one with the largest magnitude.
		/// ReadRotate rebuilds the dropped one as sqrt(1 - sum of squares), so the quaternion is
		/// expected to be unit length.
		/// </summary>
		public void SetRotate(UnityEngine.Quaternion rotation, int index)
		{
			int intVal = index * 12 + 6;

			for (int i = 0; i < 6; ++i)
			{
				m_rotationBuffer[i] = 0;
			}

			float[] values = new float[4];
			values[0] = Mathf.Abs(rotation.x);
			values[1] = Mathf.Abs(rotation.y);
			values[2] = Mathf.Abs(rotation.z);
			values[3] = Mathf.Abs(rotation.w);

			// sort values from highest to lowest
			for (int i = 0; i < 3; ++i)
			{
				for (int j = i + 1; j < 4; ++j)
				{
					if (values[j] > values[i])
					{
						var temp = values[i];
						values[i] = values[j];
						values[j] = temp;
					}
				}
			}

			// The sort only finds the largest magnitude. If two components tie, the first matching
			// component in x, y, z, w order is dropped.
			uint largestValue = 0;
			bool isNegative = false;

			// write out which of the four values is largest to indicate which should be calculated
			if (values[0] == Mathf.Abs(rotation.x))
			{
				largestValue = 0;
				if (rotation.x < 0) { isNegative = true; }

				WriteQuatComponent(ref m_rotationBuffer, rotation.y, 0);
				WriteQuatComponent(ref m_rotationBuffer, rotation.z, 1);
				WriteQuatComponent(ref m_rotationBuffer, rotation.w, 2);
			}
			else if (values[0] == Mathf.Abs(rotation.y))
			{
				largestValue = 1;
				if (rotation.y < 0) { isNegative = true; }

				WriteQuatComponent(ref m_rotationBuffer, rotation.x, 0);
				WriteQuatComponent(ref m_rotationBuffer, rotation.z, 1);
				WriteQuatComponent(ref m_rotationBuffer, rotation.w, 2);
			}
			else if (values[0] == Mathf.Abs(rotation.z))
			{
				largestValue = 2;
				if (rotation.z < 0) { isNegative = true; }

				WriteQuatComponent(ref m_rotationBuffer, rotation.x, 0);
				WriteQuatComponent(ref m_rotationBuffer, rotation.y, 1);
				WriteQuatComponent(ref m_rotationBuffer, rotation.w, 2);
			}
			else if (values[0] == Mathf.Abs(rotation.w))
			{
				largestValue = 3;
				if (rotation.w < 0) { isNegative = true; }

				WriteQuatComponent(ref m_rotationBuffer, rotation.x, 0);
				WriteQuatComponent(ref m_rotationBuffer, rotation.y, 1);
				WriteQuatComponent(ref m_rotationBuffer, rotation.z, 2);
			}

			// first two bits are which value was largest
			// next bit is the signage of the largest value
			// rest of the bits are remaining quat values
			if (isNegative)
			{
				largestValue |= 0x4;
			}

			// Byte 5 bits 5 and 6 hold the dropped index and bit 7 its sign; field 2 uses only the
			// low 5 bits. Example: identity (0,0,0,1) drops w, and byte 5 becomes 3 << 5 = 0x60.
			m_rotationBuffer[5] |= (byte)((largestValue) << 5);

			for (int i = 0; i < 6; ++i)
			{
				m_data[intVal++] = m_rotationBuffer[i];
			}
		}

		/// <summary>
		/// Reads three shorts and divides each by 3200, inverting SetTranslate. Calling
		/// ReadTranslate before ReadRotate for each frame matches the 12-byte per-frame layout.
		/// </summary>
		public void ReadTranslate(ref UnityEngine.Vector3 translate, FileReadBuffer reader)
		{
			translate.x = ReadCompressedShortTranslate(reader);
			translate.y = ReadCompressedShortTranslate(reader);
			translate.z = ReadCompressedShortTranslate(reader);
		}

		/// <summary>
		/// Reads 6 bytes into the shared m_rotationBuffer, the same scratch buffer SetRotate uses.
		/// </summary>
		public void ReadRotate(ref UnityEngine.Quaternion rotation, FileReadBuffer reader)
		{
			reader.Read(m_rotationBuffer, 0, 6);

			uint largestValue = 0;
			// Bits 5 and 6 give which component was dropped, and bit 7 gives its sign.
			largestValue = (uint)((m_rotationBuffer[5] & 0x60) >> 5);
			bool isNegative = (m_rotationBuffer[5] & 0x80) == 0x80;

			float value = ReadQuatComponent(m_rotationBuffer, 0);
			float value2 = ReadQuatComponent(m_rotationBuffer, 1);
			float value3 = ReadQuatComponent(m_rotationBuffer, 2);

			// The dropped component is rebuilt from the unit-length rule. Example: stored values
			// 0, 0, 0 give 1, or -1 if the sign bit is set.
			float resultValSq = value * value + value2 * value2 + value3 * value3;
			resultValSq = 1.0f - resultValSq;
			resultValSq = Mathf.Sqrt(resultValSq);

			if (isNegative)
			{
				resultValSq = -resultValSq;
			}
			if (largestValue == 0)
			{
				rotation.x = resultValSq;
				rotation.y = value;
				rotation.z = value2;
				rotation.w = value3;
			}
			else if (largestValue == 1)
			{
				rotation.x = value;
				rotation.y = resultValSq;
				rotation.z = value2;
				rotation.w = value3;
			}
			else if (largestValue == 2)
			{
				rotation.x = value;
				rotation.y = value2;
				rotation.z = resultValSq;
				rotation.w = value3;
			}
			else if (largestValue == 3)
			{
				rotation.x = value;
				rotation.y = value2;
				rotation.z = value3;
				rotation.w = resultValSq;
			}

		}
	}
	
	/// <summary>
	/// Table entry for one chunk: byte offset, byte size and the frame range it covers.
	/// c_structSize is 4 + 4 + 2 + 2 = 12 bytes, matching Read and Write.
	/// </summary>
	public class ChunkEntry
	{
	    public uint m_offset;
	    public uint m_chunkSize;
	    public ushort m_firstFrame;
	    public ushort m_lastFrame;
	
	    public const int c_structSize = 12;
	
	    public void Read(FileReadBuffer reader)
	    {
	        m_offset = reader.ReadUInt32();
	        m_chunkSize = reader.ReadUInt32();
	        m_firstFrame = reader.ReadUInt16();
	        m_lastFrame = reader.ReadUInt16();
	    }
	
	    public void Write(System.IO.BinaryWriter writer)
	    {
	        writer.Write(m_offset);
	        writer.Write(m_chunkSize);
	        writer.Write(m_firstFrame);
	        writer.Write(m_lastFrame);
	    }
	}
	
	/// <summary>
	/// Table entry for one frame: its byte offset and the index of the chunk holding it.
	/// c_structSize is 4 + 2 = 6 bytes.
	/// </summary>
	public class FrameEntry
	{
	    public uint m_offset;
	    public ushort m_chunkIndex;
	
	    public const int c_structSize = 6;
	
	    public FrameEntry()
	    {
	    }
	
	    public void Read(FileReadBuffer reader)
	    {
	        m_offset = reader.ReadUInt32();
	        m_chunkIndex = reader.ReadUInt16();
	    }
	
	    public void Write(System.IO.BinaryWriter writer)
	    {
	        writer.Write(m_offset);
	        writer.Write(m_chunkIndex);
	    }
	
	}
	
}

/// <summary>
/// Sequential reader over a byte array. Multi-byte values are decoded with BitConverter at the
/// current position, and that position then advances by the value's size.
/// </summary>
public class FileReadBuffer //byte[] wrapper that behaves kinda like BinaryReader
{
    /// <summary>
    /// Lets Position and Seek work in file-absolute offsets while reads index the array from 0.
    /// </summary>
    private int m_fileOffset; // original file position where the data was read from
    private int m_position; //read position
    private byte[] m_data; //data block

	public FileReadBuffer()
	{
	}

	public FileReadBuffer(byte[] buffer)
	{
		Setup(buffer, 0);
	}

    /// <summary>
    /// Replaces the data, records the file offset it came from and resets reading to the start.
    /// </summary>
    public void Setup(byte[] buffer, int fileOffset)
    {
        m_data = buffer;
        m_fileOffset = fileOffset;
        m_position = 0;
    }

    public void Rewind()
    {
        m_position = 0;
    }

    public int Position()
    {
        return m_position + m_fileOffset;
    }

    public int Length()
    {
        return m_data.Length;
    }

    /// <summary>
    /// Begin and End offsets are converted to array positions by subtracting m_fileOffset. The
    /// return value is the new file-absolute position.
    /// </summary>
    public int Seek(int offset, System.IO.SeekOrigin origin)
    {
        switch (origin)
        {
            case System.IO.SeekOrigin.Begin:
                m_position = offset - m_fileOffset;
                break;
            case System.IO.SeekOrigin.End:
                m_position = m_data.Length + offset - m_fileOffset;
                break;
            case System.IO.SeekOrigin.Current:
                m_position += offset;
                break;
        }
        return m_position + m_fileOffset;
    }

    public float ReadFloat()
    {
        float value = System.BitConverter.ToSingle(m_data, m_position);
        m_position += 4;
        return value;
    }

    public uint ReadUInt32()
    {
        uint value = System.BitConverter.ToUInt32(m_data, m_position);
        m_position += 4;
        return value;
    }

    public int ReadInt32()
    {
        int value = System.BitConverter.ToInt32(m_data, m_position);
        m_position += 4;
        return value;
    }

    public ushort ReadUInt16()
    {
        ushort value = System.BitConverter.ToUInt16(m_data, m_position);
        m_position += 2;
        return value;
    }

    public short ReadInt16()
    {
        short value = System.BitConverter.ToInt16(m_data, m_position);
        m_position += 2;
        return value;
    }

    public bool ReadBool()
    {
        bool value = System.BitConverter.ToBoolean(m_data, m_position);
        m_position += 1;
        return value;
    }

    /// <summary>
    /// The length prefix uses the 7-bit encoding BinaryWriter uses for strings, and the text is
    /// decoded as UTF-8. Example: bytes 0x96 0x01 give 0x16 + (1 &lt;&lt; 7) = 150 bytes of text.
    /// </summary>
    public string ReadString()
    {
        uint length = 0;
        byte length_byte = ReadByte();
        int part = 0;
        while ((length_byte >> 7) != 0)
        {
            length += (uint)(length_byte & ~0x80) << 7 * part;
            ++part;
            length_byte = ReadByte();
        }
        // The final byte has its high bit clear and supplies the top 7-bit group.
        length += (uint)length_byte << 7 * part;
        System.Text.Encoding encoder = System.Text.Encoding.UTF8;
        string result = encoder.GetString(m_data, m_position, (int)length);
        m_position += (int)length;
        return result;
    }

    /// <summary>
    /// Advances before returning, so the byte at the old position is returned.
    /// </summary>
    public byte ReadByte()
    {
        m_position += 1;
        return m_data[m_position - 1];
    }

    /// <summary>
    /// Copies count bytes from the current position and returns count. Array.Copy throws if too few
    /// bytes remain.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
        System.Array.Copy(m_data, m_position, buffer, offset, count);
        m_position += count;
        return count;
    }
}


namespace Mocap
{
	using System.Collections.Generic;
	
	//used when loading a whole sequence into memory at once, not to be confused with run-time chunking.
	internal class LoadedSequence
	{

		/// <summary>
		/// Holds a whole sequence loaded at once: the id, the chunked header in m_asfh, the
		/// sequence's file offset, its object indices and every frame.
		/// </summary>
		public int m_activeFrameNumber;
		public string m_sequenceId;
	    public MocapChunkedSequenceHeader m_asfh;
		public uint m_offset;
		public List<int>  m_objectIndices = new List<int>();
		public List<FilmFrameEntry> m_frames = new List<FilmFrameEntry>();
	}
}
