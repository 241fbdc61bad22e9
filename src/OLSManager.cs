/*
 * Drives online services through static state: it initializes the library with an OLSGameConfig,
 * attaches a Steam player account and authenticates it, and re-initializes when network or sign-in
 * state turns Online. UpdateCallbacks pumps the library and Steam callbacks, and Update times out
 * pending pings. Account linking runs through CheckSEMState coroutines. These share
 * s_onlineReachable, s_semLinked and s_semResponseReceived with HandleSEMResponse, which writes
 * them. Initialize must run first, because ReInitialize and ConnectAccount reuse the config it
 * creates.
 */
using System;
using UnityEngine;
using OSuite;
using System.Collections.Generic;
using System.Collections;
using Steamworks;

public class OLSManager : MonoBehaviour
{
    private static bool s_semLinked = false;
    private static bool s_onlineReachable = false;
    private static bool s_playerInitialized = false;
    /// <summary>
    /// True until the first successful initialization with an account, which passes it to
    /// GetScrollText and then clears it.
    /// </summary>
    private static bool s_firstScrollTextRequest = true;
    private static OLSGameConfig s_gameConfig;
    /// <summary>
    /// A single delay object reused by every re-auth coroutine.
    /// </summary>
    private static WaitForSeconds s_reAuthDelay = new WaitForSeconds(1.5f);
    /// <summary>
    /// Pings still open after 20 seconds are answered with status 0 by Update.
    /// </summary>
    private static System.TimeSpan s_pingTimeout = new System.TimeSpan(0,0,20);

	/// <summary>
	/// Pairs a ping operation with its start time and the caller's callback, so Update can time it
	/// out.
	/// </summary>
	private class PendingPing
	{
		public SvcOp op;
        public System.DateTime startTime;
        public Action<ResponseContext> callback;
        private bool m_called;

		public PendingPing()
		{
		}

        public void CallCallback(ResponseContext response)
        {
            // The first call is always forwarded, and later calls only on success. A ping already
            // answered with the timeout's status 0 can still forward a late successful reply,
            // while a late failure is dropped.
            if (!m_called || StatusCode.IsSuccessful(response.StatusCode))
            {
                m_called = true;
                callback(response);
            }
        }
    }
    private static List<PendingPing> s_pendingPings = new List<PendingPing>();

    /// <summary>
    /// Set by every SEM response, ping or link, and cleared when CheckSEMState starts. A waiting
    /// check ends early once this is set.
    /// </summary>
    private static bool s_semResponseReceived = false;

	public OLSManager()
	{
	}

    private static void HandleSEMResponse(ResponseContext response, bool isPing = false)
    {
        // A ping only updates reachability. On a change from unreachable to reachable,
        // CheckLinkStatus runs before the flag is set, so a CheckSEMState it starts sees the
        // service as unreachable in its first round and calls LinkUser directly.
        if (isPing)
        {
            bool flag = StatusCode.IsSuccessful(response.StatusCode);
            if (!s_onlineReachable && flag)
                CheckLinkStatus();

            s_onlineReachable = flag;
        }
        else
        {
            SEMAccount.SEMData data = new SEMAccount.SEMData();
            SEMAccount.SEMResult sEMResult = SEMAccount.ProcessLinkUserResult(response, out data);
            // Success marks the service reachable and the user linked. Any other state clears only
            // the link flag. The result is logged either way.
            if (sEMResult.state == SEMAccount.SEMState.SUCCESS)
            {
                s_onlineReachable = true;
                s_semLinked = true;
            }
            else
            {
                s_semLinked = false;
            }
            soniclib.SonicEventLog.LogSquareAccountLinked(s_semLinked);
        }
        s_semResponseReceived = true;
    }

    public static bool GetSEMLinkStatus()
    {
        return s_semLinked;
    }

    public static void Initialize()
    {
        try 
        {
            // The config must exist before the library is initialized, because later
            // re-initializations reuse it. An exception is logged and skips the remaining steps,
            // including delegate registration.
            s_gameConfig = new OLSGameConfig();
            OnlineSuite.Instance.Initialize(s_gameConfig, OnInitializeComplete, OnInitializeError);
            ConnectAccount(null);

            if(T_A6E913D1.Instance.m_networkManager != null)
            {
                T_A6E913D1.Instance.m_networkManager.AddConnectionStateChangedDelegate(HandleConnectionStateChanged);
                T_A6E913D1.Instance.m_networkManager.AddSignInStateChangedDelegate(HandleSignInStateChanged);
            }
        } 
        catch (System.Exception e)
        {
            Debug.Log("OLSManager.Initialize error: " + e.Message);
            Debug.Log(e.StackTrace);
        }
    }

    public static void ReInitialize()
    {
        // Initializes only if needed, but always replaces and re-authenticates the account.
        if(!OnlineSuite.Instance.IsInitialized())
            OnlineSuite.Instance.Initialize(s_gameConfig, OnInitializeComplete, OnInitializeError);
        
        ConnectAccount(null);
    }

    public static void HandleConnectionStateChanged(T_4CC5666A.NetworkState state)
    {
        // When already initialized, reconnects only if the account is missing, not signed in, or
        // the player has not been initialized. Online while uninitialized always re-initializes.
        // Other states are ignored.
        if(state == T_4CC5666A.NetworkState.Online && OnlineSuite.Instance.IsInitialized())
        {
            if(AuthenticationManager.Instance.PlayerAccount == null || !AuthenticationManager.Instance.PlayerAccount.IsSignedIn() || !s_playerInitialized)
            {
                Debug.Log("OLSManager.HandleConnectionStateChanged() - attempting to (re)connect account");
                ReInitialize();
            }
        }
        else if(state == T_4CC5666A.NetworkState.Online)
        {
            Debug.Log("OLSManager.HandleConnectionStateChanged() - attempting to (re)connect account");
            ReInitialize();
        }
    }

    public static void HandleSignInStateChanged(T_4CC5666A.NetworkState state)
    {
        // Same decision as HandleConnectionStateChanged, triggered by sign-in changes.
        if(state == T_4CC5666A.NetworkState.Online && OnlineSuite.Instance.IsInitialized())
        {
            if (AuthenticationManager.Instance.PlayerAccount == null || !AuthenticationManager.Instance.PlayerAccount.IsSignedIn() || !s_playerInitialized)
            {
                Debug.Log("OLSManager.HandleSignInStateChanged() - attempting to (re)connect account");
                ReInitialize();
            }
        }
        else if(state == T_4CC5666A.NetworkState.Online)
        {
            Debug.Log("OLSManager.HandleSignInStateChanged() - attempting to (re)connect account");
            ReInitialize();
        }
    }

    public static void UpdateCallbacks ()
    {
		// Initializes player logging once, on the first call that sees a signed-in account. The
		// flag is not reset here.
		if (AuthenticationManager.Instance.PlayerAccount != null && AuthenticationManager.Instance.PlayerAccount.IsSignedIn () && !s_playerInitialized) {
			s_playerInitialized = true;
            soniclib.SonicEventLog.InitPlayer();
		}

        // Steam callbacks run only while T_BED54664.Initialized is true.
        if(T_BED54664.Initialized)
            SteamAPI.RunCallbacks();

        try
        {
            if(OnlineSuite.Instance != null)
                OnlineSuite.Instance.Update();
        }
        catch (System.Exception e)
        {
            Debug.Log("OLSManager.UpdateCallbacks error: " + e.Message);
            Debug.Log(e.StackTrace);
        }
    }

    public static void SubmitEmail (string email, Action<ResponseContext> callback)
	{
        try 
        {
            // A missing account throws inside the try block, so the error is logged and the
            // callback is not called.
            SEMAccount.SubmitEmail(AuthenticationManager.Instance.PlayerAccount.GetUID(), email, callback);
        } 
        catch (System.Exception e)
        {
            Debug.Log("OLSManager.SubmitEmail error: " + e.Message);
            Debug.Log(e.StackTrace);
        }
    }

	public static void ConnectAccount (Action<ResponseContext> callback)
    {
        if(!OnlineSuite.Instance.IsInitialized())
            OnlineSuite.Instance.Initialize(s_gameConfig, OnInitializeComplete, OnInitializeError);

        IPlayerAccount playerAccount = null;
		// Each call creates a new account object that replaces the previous one.
		playerAccount = new SteamAccount ();

        // Authentication is attempted only when T_BED54664.Initialized is true. Otherwise the new
        // account is still assigned below without authenticating.
        if (playerAccount != null && T_BED54664.Initialized)
        {
            try 
            {
                AuthenticationManager.Instance.PlayerAccount = playerAccount;
                AuthenticationManager.Instance.PlayerAccount.Authenticate();
            } 
            catch (System.Exception e)
            {
                Debug.Log("OLSManager.ConnectAccount.Authenticate error: " + e.Message);
                Debug.Log(e.StackTrace);
            }
        }

        if (AuthenticationManager.Instance.PlayerAccount != playerAccount) 
        {
			AuthenticationManager.Instance.PlayerAccount = playerAccount;
		} 
	}

    public static IEnumerator CR_ReAuthUser (int attempts)
    {
        // Each attempt waits 1.5 seconds, authenticates, waits a frame, and stops once signed in.
        // With attempts = 3 there are at most three Authenticate calls, and zero or fewer attempts
        // ends immediately.
        while (attempts > 0)
        {
            yield return s_reAuthDelay;
            attempts--;
            Debug.Log("OLS New auth attempt");
            AuthenticationManager.Instance.PlayerAccount.Authenticate();
            yield return null;

            if (AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
            {
                Debug.Log("OLS User successfully authed on delay");
                break;
            }
        }
        yield break;
    }

    public static void Update()
    {
        if(s_pendingPings != null)
        {
            // Iterates backwards so RemoveAt does not skip entries. Completed pings are dropped
            // silently because their op already invoked CallCallback.
            for (int i = s_pendingPings.Count - 1; i >= 0; i--)
            {
                PendingPing pendingPing = s_pendingPings[i];
                if (pendingPing.op.IsCompleted())
                {
                    s_pendingPings.RemoveAt(i);
                    continue;
                }
                if ((DateTime.Now - pendingPing.startTime) > s_pingTimeout)
                {
                    ResponseContext respCtxt = new ResponseContext();
                    respCtxt.StatusCode = 0;
                    pendingPing.CallCallback(respCtxt);
                    s_pendingPings.RemoveAt(i);
                }
            }
        }
    }

	public static void ServerOnline (Action<ResponseContext> callback)
	{
		// When ready, the ping is registered before it executes, and its reply reaches the caller
		// through CallCallback.
		if (OnlineSuite.Instance.IsInitialized () && AuthenticationManager.Instance.PlayerAccount != null && AuthenticationManager.Instance.PlayerAccount.IsSignedIn ()) {
			if (s_pendingPings == null)
				s_pendingPings = new List<PendingPing> ();


            PendingPing pendingPing = new PendingPing();
            pendingPing.op = new SvcOp("os_Ping", pendingPing.CallCallback);
            pendingPing.startTime = DateTime.Now;
            pendingPing.callback = callback;

			s_pendingPings.Add (pendingPing);
			pendingPing.op.Execute ();
		} 
        else
        {
            // Otherwise no ping is sent: after ReInitialize, the callback gets status 0 if still
            // not ready, or 200 if ReInitialize made the account ready.
            ReInitialize();

            if (!OnlineSuite.Instance.IsInitialized() || AuthenticationManager.Instance.PlayerAccount == null || !AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
            {
                ResponseContext respCtxt = new ResponseContext();
                respCtxt.StatusCode = 0;
                callback(respCtxt);
            }
            else
            {
                ResponseContext respCtxt = new ResponseContext();
                respCtxt.StatusCode = 200;
                callback(respCtxt);
            }
		}
	}

	public static bool ProcessServerOnlineResponse (ResponseContext response)
	{
		return StatusCode.IsSuccessful (response.StatusCode);
	}

	public static void UpdateSEMStatusForUserChange (bool linkUser = false, bool resetReachable = false)
	{

		// Linking is requested only when not already linked. Without linkUser, the link (and
		// optionally reachability) is cleared and a check starts with maxAttempts 4, which allows
		// up to five rounds.
		if (linkUser) {
			if (!s_semLinked) {
				SEMAccount.LinkUser (AuthenticationManager.Instance.PlayerAccount.GetUID (), delegate(ResponseContext response) {
					HandleSEMResponse (response);
				});
			}
		} else {
			s_semLinked = false;
			if (resetReachable) {
				s_onlineReachable = false;
			}
			if (T_745393DF.HasValidUser ()) {
				T_A6E913D1.Instance.StartCoroutine (CheckSEMState (4));
			}
		}
	}

	public static void CheckLinkStatus ()
	{
		if (T_745393DF.HasValidUser ()) {

            // Reconnects the account if it is not signed in, then runs a check with maxAttempts 1,
            // which allows up to two rounds.
            if (AuthenticationManager.Instance.PlayerAccount == null || !AuthenticationManager.Instance.PlayerAccount.IsSignedIn ()) {
				ConnectAccount (null);
			}
			if (!s_semLinked) {
				T_A6E913D1.Instance.StartCoroutine (CheckSEMState (1));
			}
		}
	}

	public static IEnumerator CheckSEMState (int maxAttempts)
	{
		s_semResponseReceived = false;
        int cnt = 0;
		// Runs while unlinked and cnt <= maxAttempts, so maxAttempts 1 gives rounds with cnt 0 and
		// 1.
		while (!s_semLinked && cnt <= maxAttempts) {
			// Once reachable, a ping is sent first. The link itself is retried when the ping
			// succeeds.
			if (s_onlineReachable) {
				SvcOp pingOp = new SvcOp ("os_Ping", delegate(ResponseContext response) {
					// Captured before HandleSEMResponse updates reachability. Linking is retried
					// only if the service was reachable both before and after this ping, because
					// an unreachable-to-reachable change already goes through CheckLinkStatus.
					bool wasReachable = s_onlineReachable;
					HandleSEMResponse (response, true);
					if (wasReachable && s_onlineReachable && !s_semLinked) {
						SEMAccount.LinkUser (AuthenticationManager.Instance.PlayerAccount.GetUID (), delegate(ResponseContext linkResponse) {
							HandleSEMResponse (linkResponse);
						});
					}
				});
				pingOp.Execute ();
			} else {
				SEMAccount.LinkUser (AuthenticationManager.Instance.PlayerAccount.GetUID (), delegate(ResponseContext response) {
					HandleSEMResponse (response);
				});
			}
			// After the wait yielded from T_DAEEFD72.Seconds(30f), any SEM response received
			// during the round ends the loop, whether or not it succeeded.
			yield return T_DAEEFD72.Seconds (30f);

			if (s_semResponseReceived)
				yield break;

            cnt++;
		}
		yield return null;
	}

	private static void OnInitializeComplete (ResponseContext response)
	{

		if (response != null) {
			Debug.Log (response.StatusCode);
		}
		// Requests linking and scroll text only once initialized with an account, passing true for
		// the first such request only.
		if (OnlineSuite.Instance.IsInitialized () && AuthenticationManager.Instance != null && AuthenticationManager.Instance.PlayerAccount != null) {
			SEMAccount.LinkUser (AuthenticationManager.Instance.PlayerAccount.GetUID (), delegate(ResponseContext linkResponse) {
				HandleSEMResponse (linkResponse);
			});

            DawnWelsalor.GetScrollText(s_firstScrollTextRequest);
            s_firstScrollTextRequest = false;
        }
	}

	private static void OnInitializeError (ResponseContext response)
	{
		// Errors are only logged here. Retries come from the state-change handlers and the other
		// callers of ReInitialize.
		if (response != null) {
			Debug.Log (response.StatusCode);
		}
	}
}
