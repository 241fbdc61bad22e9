// Stand-in for CRI Sofdec (CriWare movie plugin): movie players go through their status states as Update is called; nothing is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

namespace CriMana
{
	public class MovieInfo
	{
		public uint width;
		public uint height;
		public uint dispWidth;
		public uint dispHeight;
		public uint framerateN;
		public uint framerateD;
		public uint totalFrames;
	}

	public class FrameInfo
	{
		public int frameNo;
		public int frameNoPerFile;
		public uint width;
		public uint height;
		public uint framerateN;
		public uint framerateD;
		public ulong time;
		public ulong tunit;
	}

	public class Player : IDisposable
	{
		public enum Status { Stop, Dechead, WaitPrep, Prep, Ready, Playing, PlayEnd, Error, StopProcessing, ReadyForRendering }

		public enum SetMode { New, Append, AppendRepeatedly }

		// Host side: a movie's header, by file name. An undeclared movie that exists on disk plays at
		// 30 fps until the host ends it; one that neither exists nor is declared fails to decode.
		private static readonly Dictionary<string, MovieInfo> s_declared = new Dictionary<string, MovieInfo>(StringComparer.OrdinalIgnoreCase);

		public static void DeclareMovie(string fileName, uint totalFrames, uint framerateN = 30, uint framerateD = 1, uint width = 1920, uint height = 1080)
		{
			s_declared[Path.GetFileName(fileName)] = new MovieInfo
			{
				width = width, height = height, dispWidth = width, dispHeight = height,
				framerateN = framerateN, framerateD = framerateD, totalFrames = totalFrames
			};
		}

		internal static void Reset() { s_declared.Clear(); }

		private readonly List<string> m_files = new List<string>();
		private Status m_status = Status.Stop;
		private Status m_required = Status.Stop;
		private bool m_paused;
		private double m_playSeconds;
		private float m_lastTime;
		private int m_subtitleChannel = -1;

		public MovieInfo movieInfo { get; private set; }
		public FrameInfo frameInfo { get; private set; }
		public Status status { get { return m_status; } }
		public IntPtr subtitleBuffer { get; private set; }
		public int subtitleSize { get; private set; }
		public float volume { get; private set; } = 1f;
		public int subtitleChannel { get { return m_subtitleChannel; } }
		public string currentFile { get { return m_files.Count > 0 ? m_files[0] : null; } }

		public bool SetFile(CriFsBinder binder, string moviePath, SetMode setMode = SetMode.New)
		{
			if (string.IsNullOrEmpty(moviePath)) return false;
			// With a binder the path is kept as given and later looked up on disk, unlike Sofdec,
			// which reads the movie through the binder.
			string path = binder == null ? CriWare.ResolvePath(moviePath) : moviePath;
			if (setMode == SetMode.New) m_files.Clear();
			m_files.Add(path);
			return true;
		}

		public void Prepare()
		{
			m_required = Status.Ready;
			Begin();
		}

		public void Start()
		{
			m_required = Status.Playing;
			Begin();
		}

		private void Begin()
		{
			if (m_status == Status.Stop || m_status == Status.PlayEnd || m_status == Status.Error)
			{
				movieInfo = null;
				frameInfo = null;
				m_status = m_files.Count > 0 ? Status.Dechead : Status.Error;
			}
		}

		public void Stop()
		{
			// This goes straight to Stop, unlike Sofdec, where Stop first passes through
			// StopProcessing and reaches Stop on a later update.
			m_status = Status.Stop;
			m_required = Status.Stop;
			m_paused = false;
			frameInfo = null;
			ShowSubtitle(null);
		}

		public void Pause(bool sw)
		{
			if (sw == m_paused) return;
			m_paused = sw;
			m_lastTime = Time.unscaledTime;
		}

		public bool IsPaused() { return m_paused; }

		public void SetVolume(float volume) { this.volume = volume; }

		public void SetSubtitleChannel(int channel)
		{
			m_subtitleChannel = channel;
			if (channel < 0) ShowSubtitle(null);
		}

		// One step per call: Dechead reads the header, WaitPrep and Prep buffer, Ready waits for
		// Start, and Playing advances frames by the time that passed until the last frame.
		public void Update()
		{
			switch (m_status)
			{
				case Status.Dechead:
					MovieInfo info = Header(m_files[0]);
					if (info == null) { m_status = Status.Error; break; }
					movieInfo = info;
					m_status = Status.WaitPrep;
					break;
				case Status.WaitPrep: m_status = Status.Prep; break;
				case Status.Prep: m_status = Status.Ready; break;
				case Status.Ready:
					if (m_required != Status.Playing) break;
					m_status = Status.Playing;
					m_playSeconds = 0;
					m_lastTime = Time.unscaledTime;
					frameInfo = new FrameInfo { width = movieInfo.width, height = movieInfo.height, framerateN = movieInfo.framerateN, framerateD = movieInfo.framerateD, tunit = movieInfo.framerateN };
					break;
				case Status.Playing:
					float now = Time.unscaledTime;
					if (!m_paused) m_playSeconds += now - m_lastTime;
					m_lastTime = now;
					double fps = movieInfo.framerateD == 0 ? 30.0 : (double)movieInfo.framerateN / movieInfo.framerateD;
					int frame = (int)Math.Min(int.MaxValue, m_playSeconds * fps);
					frameInfo.frameNo = frameInfo.frameNoPerFile = frame;
					frameInfo.time = (ulong)frame * movieInfo.framerateD;
					if (movieInfo.totalFrames != uint.MaxValue && frame >= movieInfo.totalFrames)
					{
						frameInfo.frameNo = frameInfo.frameNoPerFile = (int)movieInfo.totalFrames - 1;
						EndPlayback();
					}
					break;
			}
		}

		private static MovieInfo Header(string path)
		{
			if (s_declared.TryGetValue(Path.GetFileName(path), out MovieInfo declared))
				return new MovieInfo
				{
					width = declared.width, height = declared.height, dispWidth = declared.dispWidth, dispHeight = declared.dispHeight,
					framerateN = declared.framerateN, framerateD = declared.framerateD, totalFrames = declared.totalFrames
				};
			if (!File.Exists(path)) return null;
			return new MovieInfo { width = 1920, height = 1080, dispWidth = 1920, dispHeight = 1080, framerateN = 30, framerateD = 1, totalFrames = uint.MaxValue };
		}

		// Host side: the movie reached its end (an appended file then plays on, as Sofdec concatenates).
		public void EndPlayback()
		{
			if (m_status != Status.Playing) return;
			ShowSubtitle(null);
			if (m_files.Count > 1)
			{
				m_files.RemoveAt(0);
				MovieInfo next = Header(m_files[0]);
				if (next != null)
				{
					movieInfo = next;
					m_playSeconds = 0;
					frameInfo.frameNoPerFile = 0;
					return;
				}
			}
			m_status = Status.PlayEnd;
		}

		// Host side: the subtitle text of the current frame (null clears it); shown only on a selected channel.
		public void ShowSubtitle(string text)
		{
			if (subtitleBuffer != IntPtr.Zero) Marshal.FreeHGlobal(subtitleBuffer);
			subtitleBuffer = IntPtr.Zero;
			subtitleSize = 0;
			if (text == null || m_subtitleChannel < 0) return;
			subtitleBuffer = Marshal.StringToHGlobalAnsi(text);
			subtitleSize = text.Length + 1;
		}

		public void Dispose()
		{
			Stop();
			m_files.Clear();
		}
	}
}

public class CriManaMovieMaterial : MonoBehaviour
{
	public Material material { get; set; }
	public CriMana.Player player { get; private set; } = new CriMana.Player();

	public void Stop() { player.Stop(); }

	private void Update() { player.Update(); }
	private void OnDestroy() { player.Dispose(); }
}
