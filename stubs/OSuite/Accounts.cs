// Stand-in for the OSuite online suite SDK: player accounts (Steam sign-in against the local service) and the SEM account link.
using System;
using System.Text.Json.Nodes;
using Steamworks;

namespace OSuite
{
	public interface IPlayerAccount
	{
		void Authenticate();
		bool IsSignedIn();
		string GetUID();
	}

	public class AuthenticationManager
	{
		private static readonly AuthenticationManager s_instance = new AuthenticationManager();

		public static AuthenticationManager Instance { get { return s_instance; } }

		public IPlayerAccount PlayerAccount { get; set; }
	}

	// Signs in with the Steam user's id; the service answers with the account uid it keeps for that id.
	public class SteamAccount : IPlayerAccount
	{
		private string m_uid;
		private bool m_pending;

		public bool IsSignedIn() { return m_uid != null; }
		public string GetUID() { return m_uid; }

		public void Authenticate()
		{
			if (m_pending) return;
			if (!SteamUser.BLoggedOn())
			{
				m_uid = null;
				return;
			}
			m_pending = true;
			var request = new LocalService.Request("os_Authenticate", HTTPMethod.POST, null);
			request.Parameters["s_platform"] = "steam";
			request.Parameters["s_platformId"] = SteamUser.GetSteamID().m_SteamID.ToString();
			request.Parameters["s_name"] = SteamFriends.GetPersonaName();
			OnlineSuite.Instance.Send(request, response =>
			{
				m_pending = false;
				string uid;
				m_uid = StatusCode.IsSuccessful(response.StatusCode) && response.Headers.TryGetValue("OS-UID", out uid) ? uid : null;
				OnlineSuite.Instance.Log(m_uid != null ? "signed in as " + m_uid : "sign-in failed: " + response.StatusMessage);
			});
		}
	}

	public static class SEMAccount
	{
		public enum SEMState { SUCCESS, NOT_LINKED, INVALID_EMAIL, NETWORK_ERROR, ERROR }

		public class SEMData
		{
			public string email;
		}

		public class SEMResult
		{
			public SEMState state;
			public string message;
		}

		public static void LinkUser(string uid, Action<ResponseContext> callback)
		{
			var request = new LocalService.Request("sem_LinkUser", HTTPMethod.GET, null);
			request.Parameters["s_uid"] = uid;
			OnlineSuite.Instance.Send(request, callback ?? (r => { }));
		}

		public static void SubmitEmail(string uid, string email, Action<ResponseContext> callback)
		{
			var request = new LocalService.Request("sem_SubmitEmail", HTTPMethod.POST, new JsonObject { ["email"] = email }.ToJsonString());
			request.Parameters["s_uid"] = uid;
			OnlineSuite.Instance.Send(request, callback ?? (r => { }));
		}

		public static SEMResult ProcessLinkUserResult(ResponseContext response, out SEMData data)
		{
			data = new SEMData();
			SEMResult result = new SEMResult();
			if (response == null || response.StatusCode == StatusCode.NoConnection)
			{
				result.state = SEMState.NETWORK_ERROR;
				result.message = response != null ? response.StatusMessage : "no response";
				return result;
			}
			result.message = response.StatusMessage;
			SEMState state;
			string text = response.Body != null && response.Body["state"] != null ? response.Body["state"].ToString() : null;
			result.state = text != null && Enum.TryParse(text, out state) ? state : SEMState.ERROR;
			if (result.state == SEMState.SUCCESS && response.Body["email"] != null) data.email = response.Body["email"].ToString();
			return result;
		}
	}
}
