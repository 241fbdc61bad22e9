// Stand-in for CRI ADX2 (CriWare audio plugin): the source and listener components keep their settings; nothing is heard.
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	private string m_cueName = "";
	private string m_cueSheet = "";
	private bool m_use3dPositioning = true;
	private bool m_loop;
	private float m_volume = 1f;
	private float m_pitch;
	private float m_pan3dAngle;
	private int m_startTime;

	public CriAtomExPlayer player { get; protected set; } = new CriAtomExPlayer();

	public string cueName { get { return m_cueName; } set { m_cueName = value; } }
	public string cueSheet { get { return m_cueSheet; } set { m_cueSheet = value; } }
	/// <summary>
	/// use3dPositioning is only stored here; no 3D source is attached to the player, whereas the
	/// plugin's component positions its sound at its transform.
	/// </summary>
	public bool use3dPositioning { get { return m_use3dPositioning; } set { m_use3dPositioning = value; } }
	public bool loop { get { return m_loop; } set { m_loop = value; player.Loop(value); } }
	public float volume { get { return m_volume; } set { m_volume = value; player.SetVolume(value); player.UpdateAll(); } }
	public float pitch { get { return m_pitch; } set { m_pitch = value; player.SetPitch(value); player.UpdateAll(); } }
	public float pan3dAngle { get { return m_pan3dAngle; } set { m_pan3dAngle = value; player.SetPan3dAngle(value); player.UpdateAll(); } }
	public int startTime { get { return m_startTime; } set { m_startTime = value; player.SetStartTime(value); } }

	public long time { get { return player != null ? player.GetTime() : 0; } }
	public Status status { get { return player != null ? (Status)player.GetStatus() : Status.Error; } }

	public CriAtomExPlayback Play() { return Play(m_cueName); }

	public CriAtomExPlayback Play(string cueName)
	{
		CriAtomExAcb acb = string.IsNullOrEmpty(m_cueSheet) ? null : CriAtom.GetAcb(m_cueSheet);
		player.SetCue(acb, cueName);
		player.SetVolume(m_volume);
		player.SetPitch(m_pitch);
		player.Loop(m_loop);
		player.SetStartTime(m_startTime);
		return player.Start();
	}

	public void Stop() { player.Stop(); }
	public void Pause(bool sw) { player.Pause(sw); }
	public bool IsPaused() { return player.IsPaused(); }

	private void OnDestroy() { player.Dispose(); }
}

public class CriAtomListener : MonoBehaviour
{
	public static CriAtomListener activeListener { get; private set; }
	public static CriAtomEx3dListener sharedNativeListener { get; private set; }

	internal static void Reset() { activeListener = null; sharedNativeListener = null; }

	public static void CreateSharedNativeListener()
	{
		if (sharedNativeListener == null) sharedNativeListener = new CriAtomEx3dListener();
	}

	public void ActivateListener()
	{
		CreateSharedNativeListener();
		activeListener = this;
	}

	private void OnDisable()
	{
		if (activeListener == this) activeListener = null;
	}
}
