// Stand-in for the online suite's game server: an in-process service that computes each reply from the request and its in-memory state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace OSuite
{
	public class LocalService
	{
		public class Request
		{
			public readonly string Operation;
			public HTTPMethod Method;
			public string Body;
			public string AuthUid;
			public readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();

			public Request(string operation, HTTPMethod method, string body) { Operation = operation; Method = method; Body = body; }

			public string Param(string name) { string v; return Parameters.TryGetValue(name, out v) ? v : null; }
		}

		private class Profile
		{
			public string uid, platformId;
			public List<string> friends = new List<string>();
			// episode -> the facts of the latest save the player sent for it
			public Dictionary<int, Dictionary<string, bool>> facts = new Dictionary<int, Dictionary<string, bool>>();
		}

		// While false the service cannot be reached: every request fails with status 0.
		public bool Online = true;

		private readonly Dictionary<string, string> m_uidByPlatformId = new Dictionary<string, string>();
		private readonly Dictionary<string, Profile> m_profiles = new Dictionary<string, Profile>();
		private readonly Dictionary<string, string> m_semEmails = new Dictionary<string, string>();
		private readonly Dictionary<string, string> m_infocasts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly List<Metric> m_metrics = new List<Metric>();

		public IList<Metric> Metrics { get { return m_metrics.AsReadOnly(); } }
		public int CountMetrics(string name) { return m_metrics.Count(m => m.Name == name); }
		public void SetInfocast(string locale, string text) { if (text == null) m_infocasts.Remove(locale); else m_infocasts[locale] = text; }

		public ResponseContext Handle(Request request)
		{
			if (!Online) return new ResponseContext(StatusCode.NoConnection, "Could not connect to the online service");
			try
			{
				switch (request.Operation)
				{
					case "os_Init": return Ok();
					case "os_Ping": return Ok();
					case "os_Authenticate": return Authenticate(request);
					case "os_Metrics": return PostMetrics(request);
					case "GetTodaysInfocast": return Infocast(request);
					case "CreateUserProfile": return CreateProfile(request);
					case "SetUserProfileFriends": return SetFriends(request);
					case "UpdateUserProfileGameSpecific": return UpdateProfile(request);
					case "GetFriendsProfileStats": return FactRates(request, true);
					case "CommunityFactsGetEpisode": return FactRates(request, false);
					case "sem_LinkUser": return SemLink(request);
					case "sem_SubmitEmail": return SemSubmit(request);
					default: return new ResponseContext(404, "Unknown operation " + request.Operation);
				}
			}
			catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is System.Text.Json.JsonException)
			{
				return new ResponseContext(400, "Bad Request: " + e.Message);
			}
		}

		private static ResponseContext Ok(JsonNode body = null) { return new ResponseContext(200, "OK", body); }

		private ResponseContext Authenticate(Request r)
		{
			string platform = r.Param("s_platform"), id = r.Param("s_platformId");
			if (string.IsNullOrEmpty(platform) || string.IsNullOrEmpty(id)) return new ResponseContext(400, "Bad Request: no platform user");
			string key = platform + ":" + id, uid;
			if (!m_uidByPlatformId.TryGetValue(key, out uid)) m_uidByPlatformId[key] = uid = platform + "-" + id;
			ResponseContext response = Ok(new JsonObject { ["uid"] = uid, ["name"] = r.Param("s_name") });
			response.Headers["OS-UID"] = uid;
			return response;
		}

		private ResponseContext PostMetrics(Request r)
		{
			if (r.AuthUid == null) return new ResponseContext(401, "Unauthorized");
			foreach (JsonNode node in JsonNode.Parse(r.Body).AsArray())
			{
				Metric m = new Metric(node["name"].GetValue<string>());
				foreach (KeyValuePair<string, JsonNode> p in node["properties"].AsObject())
				{
					double d;
					if (p.Value.AsValue().TryGetValue(out d)) m.SetProperty(p.Key, d); else m.SetProperty(p.Key, p.Value.GetValue<string>());
				}
				m_metrics.Add(m);
			}
			return Ok(new JsonObject { ["received"] = m_metrics.Count });
		}

		private ResponseContext Infocast(Request r)
		{
			string locale = r.Param("s_locale") ?? "en", text;
			if (!m_infocasts.TryGetValue(locale, out text)) return new ResponseContext(404, "No infocast for " + locale);
			var message = new JsonObject { ["locale"] = locale, ["data"] = new JsonObject { ["text"] = text } };
			return Ok(new JsonArray(new JsonObject { ["data"] = new JsonObject { ["message"] = message } }));
		}

		// Profile calls act for the signed-in caller only.
		private ResponseContext Caller(Request r, out Profile profile)
		{
			profile = null;
			string uid = r.Param("s_uid");
			if (r.AuthUid == null) return new ResponseContext(401, "Unauthorized");
			if (uid != r.AuthUid) return new ResponseContext(403, "Forbidden");
			m_profiles.TryGetValue(uid, out profile);
			return null;
		}

		private ResponseContext WithUid(ResponseContext response, string uid) { response.Headers["OS-UID"] = uid; return response; }

		private ResponseContext CreateProfile(Request r)
		{
			Profile p;
			ResponseContext error = Caller(r, out p);
			if (error != null) return error;
			if (p != null) return WithUid(Ok(), p.uid);
			p = new Profile { uid = r.AuthUid };
			p.platformId = m_uidByPlatformId.Where(e => e.Value == p.uid).Select(e => e.Key.Substring(e.Key.IndexOf(':') + 1)).FirstOrDefault();
			m_profiles[p.uid] = p;
			return WithUid(new ResponseContext(201, "Created"), p.uid);
		}

		private ResponseContext SetFriends(Request r)
		{
			Profile p;
			ResponseContext error = Caller(r, out p);
			if (error != null) return error;
			if (p == null) return new ResponseContext(404, "No profile for " + r.AuthUid);
			p.friends = JsonNode.Parse(r.Body).AsArray().Select(f => f.ToString()).ToList();
			return WithUid(Ok(), p.uid);
		}

		private ResponseContext UpdateProfile(Request r)
		{
			if (r.Method != HTTPMethod.PUT) return new ResponseContext(405, "Method Not Allowed");
			Profile p;
			ResponseContext error = Caller(r, out p);
			if (error != null) return error;
			if (p == null) return new ResponseContext(404, "No profile for " + r.AuthUid);
			JsonObject body = JsonNode.Parse(r.Body).AsObject();
			int episode = body["episode"].GetValue<int>();
			JsonNode facts = body["E" + episode];
			if (facts != null)
			{
				var choices = new Dictionary<string, bool>();
				foreach (KeyValuePair<string, JsonNode> f in facts.AsObject()) choices[f.Key] = f.Value.GetValue<bool>();
				p.facts[episode] = choices;
			}
			return WithUid(Ok(), p.uid);
		}

		// For each fact of the episode: the percentage of players (the caller's friends, or everyone) who chose it.
		private ResponseContext FactRates(Request r, bool friendsOnly)
		{
			int episode = int.Parse(r.Param("i16_episode"), CultureInfo.InvariantCulture);
			IEnumerable<Profile> players = m_profiles.Values;
			if (friendsOnly)
			{
				Profile p;
				ResponseContext error = Caller(r, out p);
				if (error != null) return error;
				if (p == null) return new ResponseContext(404, "No profile for " + r.AuthUid);
				players = players.Where(o => o != p && (p.friends.Contains(o.platformId) || p.friends.Contains(o.uid)));
			}
			var counts = new SortedDictionary<string, int[]>(StringComparer.Ordinal);
			foreach (Profile o in players)
			{
				Dictionary<string, bool> facts;
				if (!o.facts.TryGetValue(episode, out facts)) continue;
				foreach (KeyValuePair<string, bool> f in facts)
				{
					int[] c;
					if (!counts.TryGetValue(f.Key, out c)) counts[f.Key] = c = new int[2];
					c[0]++;
					if (f.Value) c[1]++;
				}
			}
			var results = new JsonArray();
			foreach (KeyValuePair<string, int[]> c in counts)
				results.Add(new JsonObject { ["s_factID"] = c.Key, ["f_rate"] = Math.Round(100.0 * c.Value[1] / c.Value[0], 1) });
			ResponseContext response = Ok(new JsonObject { ["d"] = new JsonObject { ["results"] = results } });
			return r.AuthUid != null ? WithUid(response, r.AuthUid) : response;
		}

		private ResponseContext SemLink(Request r)
		{
			string uid = r.Param("s_uid"), email;
			if (string.IsNullOrEmpty(uid)) return new ResponseContext(400, "Bad Request: no uid");
			if (!m_semEmails.TryGetValue(uid, out email)) return new ResponseContext(404, "Not linked", new JsonObject { ["state"] = "NOT_LINKED" });
			return Ok(new JsonObject { ["state"] = "SUCCESS", ["email"] = email });
		}

		private ResponseContext SemSubmit(Request r)
		{
			string uid = r.Param("s_uid");
			string email = JsonNode.Parse(r.Body)["email"]?.GetValue<string>();
			if (string.IsNullOrEmpty(uid)) return new ResponseContext(400, "Bad Request: no uid");
			int at = email == null ? -1 : email.IndexOf('@');
			if (at <= 0 || email.IndexOf('.', at) < 0) return new ResponseContext(400, "Invalid email", new JsonObject { ["state"] = "INVALID_EMAIL" });
			m_semEmails[uid] = email;
			return Ok(new JsonObject { ["state"] = "SUCCESS", ["email"] = email });
		}
	}
}
