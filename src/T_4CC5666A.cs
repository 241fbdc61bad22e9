/// <summary>
/// Network state manager (GameMaster.m_networkManager): the connection and the platform sign-in
/// state, each Online or Offline, with delegates told of every change.
/// </summary>
public class T_4CC5666A
{
	public enum NetworkState
	{
		Online,
		Offline
	}

	public delegate void ConnectionStateChanged(NetworkState state);

	/// <summary>
	/// Both states start Offline. A first report of Online notifies listeners, while a first report
	/// of Offline notifies no one.
	/// </summary>
	private NetworkState m_currentNetworkState = NetworkState.Offline;
	private NetworkState m_currentSignInState = NetworkState.Offline;
	private ConnectionStateChanged m_connectionStateChanged;
	private ConnectionStateChanged m_signInStateChanged;

	public NetworkState CurrentNetworkState
	{
		get
		{
			return m_currentNetworkState;
		}
	}

	public NetworkState CurrentSignInState
	{
		get
		{
			return m_currentSignInState;
		}
	}

	/// <summary>
	/// These are empty hooks in the base class.
	/// </summary>
	public virtual void Init()
	{
	}

	public virtual void Update()
	{
	}

	public void AddConnectionStateChangedDelegate(ConnectionStateChanged callback)
	{
		// Adding the same callback twice makes it run twice on each change.
		m_connectionStateChanged += callback;
	}

	public void AddSignInStateChangedDelegate(ConnectionStateChanged callback)
	{
		m_signInStateChanged += callback;
	}

	protected void SetNetworkState(NetworkState state)
	{
		// Listeners hear only real changes. Setting the current state again is silent.
		if (state != m_currentNetworkState)
		{
			m_currentNetworkState = state;
			if (m_connectionStateChanged != null)
			{
				m_connectionStateChanged(state);
			}
		}
	}

	protected void SetSignInState(NetworkState state)
	{
		// Listeners hear only real changes. Setting the current state again is silent.
		if (state != m_currentSignInState)
		{
			m_currentSignInState = state;
			if (m_signInStateChanged != null)
			{
				m_signInStateChanged(state);
			}
		}
	}
}
