// Stand-in for CRI ADX2 (CriWare audio plugin): an ACB's cue list, read from the file's @UTF tables or declared by a host; nothing is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class CriAtomExAcb : IDisposable
{
	private sealed class Cue
	{
		public CriAtomEx.CueInfo info;
		public string[] aisacControls;
	}

	private static readonly Dictionary<string, List<Cue>> s_declared = new Dictionary<string, List<Cue>>(StringComparer.OrdinalIgnoreCase);

	private readonly List<Cue> m_cues = new List<Cue>();
	private string[] m_aisacControls = new string[0];

	public string acbPath { get; private set; }
	public bool isDisposed { get; private set; }

	private CriAtomExAcb(string path) { acbPath = path; }

	// Host side: a cue that the ACB loaded for this cue sheet name (or ACB file name) will hold,
	// with the AISAC controls it uses. Declared cues come after those read from the file.
	public static void Declare(string cueSheetOrAcbFile, CriAtomEx.CueInfo cue, params string[] aisacControls)
	{
		if (!s_declared.TryGetValue(cueSheetOrAcbFile, out List<Cue> list)) s_declared[cueSheetOrAcbFile] = list = new List<Cue>();
		list.Add(new Cue { info = cue, aisacControls = aisacControls ?? new string[0] });
	}

	internal static void Reset() { s_declared.Clear(); }

	public void AddCue(CriAtomEx.CueInfo cue, params string[] aisacControls)
	{
		m_cues.Add(new Cue { info = cue, aisacControls = aisacControls ?? new string[0] });
	}

	/// <summary>
	/// binder and awbPath are ignored, and only a file on disk is read; the plugin's loader can
	/// also find the ACB through the binder and uses the AWB for streamed waveforms.
	/// </summary>
	public static CriAtomExAcb LoadAcbFile(CriFsBinder binder, string acbPath, string awbPath)
	{
		if (string.IsNullOrEmpty(acbPath) || !File.Exists(acbPath)) return null;
		var acb = new CriAtomExAcb(acbPath);
		try { acb.ReadTables(File.ReadAllBytes(acbPath)); }
		catch (Exception) { return null; }
		return acb;
	}

	internal static CriAtomExAcb ApplyDeclared(CriAtomExAcb acb, string sheetName, string acbFile)
	{
		foreach (string key in new[] { sheetName ?? "", acbFile ?? "", Path.GetFileName(acbFile ?? "") })
		{
			if (key.Length == 0 || !s_declared.TryGetValue(key, out List<Cue> list)) continue;
			if (acb == null) acb = new CriAtomExAcb(CriWare.ResolvePath(acbFile));
			foreach (Cue c in list)
				if (acb.Find(c.info.name) == null) acb.m_cues.Add(c);
		}
		return acb;
	}

	private Cue Find(string name)
	{
		if (isDisposed || name == null) return null;
		foreach (Cue c in m_cues) if (c.info.name == name) return c;
		return null;
	}

	public bool Exists(string cueName) { return Find(cueName) != null; }

	public bool GetCueInfo(string cueName, out CriAtomEx.CueInfo info)
	{
		Cue c = Find(cueName);
		info = c != null ? c.info : default(CriAtomEx.CueInfo);
		return c != null;
	}

	public CriAtomEx.AisacControlInfo[] GetUsableAisacControlList(string cueName)
	{
		Cue c = Find(cueName);
		if (c == null) return new CriAtomEx.AisacControlInfo[0];
		string[] names = c.aisacControls.Length > 0 ? c.aisacControls : m_aisacControls;
		var list = new CriAtomEx.AisacControlInfo[names.Length];
		for (int i = 0; i < names.Length; i++) list[i] = new CriAtomEx.AisacControlInfo { name = names[i], id = (uint)i };
		return list;
	}

	// Releasing an ACB stops every cue playing from it.
	public void Dispose()
	{
		if (isDisposed) return;
		CriAtomExPlayback.EndAll(this);
		isDisposed = true;
	}

	private void ReadTables(byte[] data)
	{
		List<Dictionary<string, object>> header = Utf.Read(data, 0);
		if (header == null || header.Count == 0) return;
		Dictionary<string, object> top = header[0];
		List<Dictionary<string, object>> names = Utf.Sub(data, top, "CueNameTable");
		List<Dictionary<string, object>> cues = Utf.Sub(data, top, "CueTable");
		List<Dictionary<string, object>> sequences = Utf.Sub(data, top, "SequenceTable");
		List<Dictionary<string, object>> blocks = Utf.Sub(data, top, "BlockSequenceTable");
		List<Dictionary<string, object>> aisacs = Utf.Sub(data, top, "AisacControlNameTable");
		if (aisacs != null)
		{
			var controls = new List<string>();
			foreach (var row in aisacs) if (Utf.Get(row, "AisacControlName") is string s) controls.Add(s);
			m_aisacControls = controls.ToArray();
		}
		if (names == null) return;
		foreach (var row in names)
		{
			if (!(Utf.Get(row, "CueName") is string name)) continue;
			int index = (int)Utf.Int(row, "CueIndex");
			var info = new CriAtomEx.CueInfo { name = name, id = index };
			if (cues != null && index >= 0 && index < cues.Count)
			{
				Dictionary<string, object> cue = cues[index];
				info.id = (int)Utf.Int(cue, "CueId");
				long length = Utf.Int(cue, "Length");
				info.length = length == uint.MaxValue ? -1 : length;
				info.userData = Utf.Get(cue, "UserData") as string;
				long refType = Utf.Int(cue, "ReferenceType"), refIndex = Utf.Int(cue, "ReferenceIndex");
				if (refType == 3 && sequences != null && refIndex < sequences.Count)
				{
					info.type = (CriAtomEx.CueType)Utf.Int(sequences[(int)refIndex], "Type");
					info.numTracks = (ushort)Utf.Int(sequences[(int)refIndex], "NumTracks");
				}
				if (refType == 8 && blocks != null && refIndex < blocks.Count)
					info.numBlocks = (ushort)Utf.Int(blocks[(int)refIndex], "NumBlocks");
			}
			m_cues.Add(new Cue { info = info, aisacControls = new string[0] });
		}
	}

	// CRI's @UTF table: big-endian header, column schema (name, storage, type), fixed-width rows,
	// a string pool and a data pool; a data cell may hold a nested table.
	private static class Utf
	{
		public static object Get(Dictionary<string, object> row, string key) { return row.TryGetValue(key, out object v) ? v : null; }

		public static long Int(Dictionary<string, object> row, string key)
		{
			object v = Get(row, key);
			return v is long l ? l : v is ulong u ? (long)u : 0;
		}

		public static List<Dictionary<string, object>> Sub(byte[] b, Dictionary<string, object> row, string key)
		{
			return Get(row, key) is int[] cell && cell[1] > 0 ? Read(b, cell[0]) : null;
		}

		private static uint U32(byte[] b, int p) { return (uint)(b[p] << 24 | b[p + 1] << 16 | b[p + 2] << 8 | b[p + 3]); }
		private static int U16(byte[] b, int p) { return b[p] << 8 | b[p + 1]; }

		private static string Str(byte[] b, int p)
		{
			int end = p;
			while (end < b.Length && b[end] != 0) end++;
			return Encoding.UTF8.GetString(b, p, end - p);
		}

		public static List<Dictionary<string, object>> Read(byte[] b, int at)
		{
			if (at < 0 || at + 0x20 > b.Length || b[at] != '@' || b[at + 1] != 'U' || b[at + 2] != 'T' || b[at + 3] != 'F') return null;
			int origin = at + 8;
			int rowsAt = origin + U16(b, at + 0x0A);
			int strings = origin + (int)U32(b, at + 0x0C);
			int pool = origin + (int)U32(b, at + 0x10);
			int numColumns = U16(b, at + 0x18), rowWidth = U16(b, at + 0x1A);
			int numRows = (int)U32(b, at + 0x1C);
			var columns = new List<(string name, int flags, object constant)>();
			int p = at + 0x20;
			for (int c = 0; c < numColumns; c++)
			{
				int flags = b[p++];
				if (flags == 0) { p += 3; flags = b[p++]; }
				string name = Str(b, strings + (int)U32(b, p));
				p += 4;
				object constant = (flags & 0x20) != 0 ? Value(b, ref p, flags & 0x0F, strings, pool) : null;
				columns.Add((name, flags, constant));
			}
			var rows = new List<Dictionary<string, object>>(numRows);
			for (int r = 0; r < numRows; r++)
			{
				int q = rowsAt + r * rowWidth;
				var row = new Dictionary<string, object>();
				foreach (var col in columns)
					row[col.name] = (col.flags & 0x40) != 0 ? Value(b, ref q, col.flags & 0x0F, strings, pool) : col.constant;
				rows.Add(row);
			}
			return rows;
		}

		private static object Value(byte[] b, ref int p, int type, int strings, int pool)
		{
			object v;
			switch (type)
			{
				case 0: v = (long)b[p]; p += 1; break;
				case 1: v = (long)(sbyte)b[p]; p += 1; break;
				case 2: v = (long)U16(b, p); p += 2; break;
				case 3: v = (long)(short)U16(b, p); p += 2; break;
				case 4: v = (long)U32(b, p); p += 4; break;
				case 5: v = (long)(int)U32(b, p); p += 4; break;
				case 6: case 7: v = (long)((ulong)U32(b, p) << 32 | U32(b, p + 4)); p += 8; break;
				case 8: v = BitConverter.Int32BitsToSingle((int)U32(b, p)); p += 4; break;
				case 9: v = BitConverter.Int64BitsToDouble((long)((ulong)U32(b, p) << 32 | U32(b, p + 4))); p += 8; break;
				case 0xA: v = Str(b, strings + (int)U32(b, p)); p += 4; break;
				case 0xB: v = new[] { pool + (int)U32(b, p), (int)U32(b, p + 4) }; p += 8; break;
				default: throw new InvalidDataException("unknown @UTF column type " + type);
			}
			return v;
		}
	}
}
