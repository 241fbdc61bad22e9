// Stand-in for the OSuite online suite SDK (game services client): talks only to the in-process service OnlineSuite.Service; replies come on Update.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace OSuite
{
	public enum HTTPMethod { GET, POST, PUT, DELETE }

	public static class StatusCode
	{
		public const int NoConnection = 0;
		public static bool IsSuccessful(int statusCode) { return statusCode >= 200 && statusCode < 300; }
	}

	public class ResponseContext
	{
		public int StatusCode;
		public string StatusMessage;
		public JsonNode Body;
		public Dictionary<string, string> Headers = new Dictionary<string, string>();

		public ResponseContext() { }

		internal ResponseContext(int statusCode, string statusMessage, JsonNode body = null)
		{
			StatusCode = statusCode; StatusMessage = statusMessage; Body = body;
		}
	}

	public interface IGameConfig
	{
		int Age();
		string AssignedOnlineSuitePublicAuthToken();
		string BuildId();
		string DBTarget();
		string DefaultServlet();
		int GameTime();
		string GetSystem();
		int HttpRequestTimeout();
		bool IsFinal();
		string LanguageString();
		string Locale();
		bool LoggingEnabled();
		void LogMessage(string category, string message, int severity);
		string MacAddress();
		string MachineName();
		MetricConfig MetricConfiguration();
		float PlayerPositionX();
		float PlayerPositionY();
		float PlayerPositionZ();
		string Product();
		float Progress();
		string PS4ClientId();
		int MaxMetricStorageSize();
		string ServerDest();
		string ServerURL();
		string Version();
		string Zone();
	}

	public class MetricConfig
	{
		public readonly string PrimaryPath, PrimaryFile, SecondaryPath, SecondaryFile;
		public readonly int BufferSize;

		public MetricConfig(string primaryPath, string primaryFile, string secondaryPath, string secondaryFile, int bufferSize)
		{
			PrimaryPath = primaryPath; PrimaryFile = primaryFile; SecondaryPath = secondaryPath; SecondaryFile = secondaryFile; BufferSize = bufferSize;
		}
	}

	public class OnlineSuite
	{
		private static OnlineSuite s_instance;

		// The service this client talks to: an in-process one on this machine. A test may put a fresh one here.
		public static LocalService Service = new LocalService();

		public static OnlineSuite Instance { get { return s_instance ?? (s_instance = new OnlineSuite()); } }

		private readonly Queue<Action> m_replies = new Queue<Action>();
		private readonly MetricAppenderImpl m_appender;
		private IGameConfig m_config;
		private bool m_initialized;

		private OnlineSuite() { m_appender = new MetricAppenderImpl(this); }

		public IMetricAppender MetricAppender { get { return m_appender; } }
		internal IGameConfig Config { get { return m_config; } }

		public bool IsInitialized() { return m_initialized; }

		// The handshake is answered at once; the callback comes on the next Update, as a network reply would.
		public void Initialize(IGameConfig config, Action<ResponseContext> onComplete, Action<ResponseContext> onError)
		{
			m_config = config;
			var request = new LocalService.Request("os_Init", HTTPMethod.POST, null);
			request.Parameters["s_product"] = config != null ? config.Product() : null;
			ResponseContext response = Service.Handle(request);
			m_initialized = global::OSuite.StatusCode.IsSuccessful(response.StatusCode);
			Action<ResponseContext> callback = m_initialized ? onComplete : onError;
			Log(m_initialized ? "initialized" : "initialization failed: " + response.StatusMessage);
			if (callback != null) Post(() => callback(response));
		}

		public void Update()
		{
			int n = m_replies.Count;
			for (int i = 0; i < n; i++) m_replies.Dequeue()();
		}

		internal void Post(Action reply) { m_replies.Enqueue(reply); }

		// Sends a request as the signed-in player; the reply is computed now and delivered on Update.
		internal void Send(LocalService.Request request, Action<ResponseContext> onReply)
		{
			ResponseContext response;
			if (!m_initialized) response = new ResponseContext(global::OSuite.StatusCode.NoConnection, "OnlineSuite is not initialized");
			else
			{
				IPlayerAccount account = AuthenticationManager.Instance.PlayerAccount;
				if (request.AuthUid == null && account != null && account.IsSignedIn()) request.AuthUid = account.GetUID();
				response = Service.Handle(request);
			}
			Post(() => onReply(response));
		}

		internal void Log(string message)
		{
			if (m_config != null && m_config.LoggingEnabled()) m_config.LogMessage("OnlineSuite", message, 0);
		}
	}

	public class SvcOp
	{
		private readonly LocalService.Request m_request;
		private readonly Action<ResponseContext> m_callback;
		private bool m_completed;

		public SvcOp(string operation, Action<ResponseContext> callback)
		{
			m_request = new LocalService.Request(operation, HTTPMethod.GET, null);
			m_callback = callback;
		}

		public void AddParameter(string name, string value) { m_request.Parameters[name] = value; }
		public void SetPostBody(string body) { m_request.Body = body; }
		public bool IsCompleted() { return m_completed; }

		public void Execute() { Execute(m_request.Body != null ? HTTPMethod.POST : HTTPMethod.GET); }

		public void Execute(HTTPMethod method)
		{
			m_request.Method = method;
			m_completed = false;
			OnlineSuite.Instance.Send(m_request, response =>
			{
				m_completed = true;
				if (m_callback != null) m_callback(response);
			});
		}
	}

	public class Metric
	{
		public readonly string Name;
		public readonly DateTime Time = DateTime.UtcNow;
		public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

		public Metric(string name) { Name = name; }

		public void SetProperty(string key, string value) { Properties[key] = value; }
		public void SetProperty(string key, double value) { Properties[key] = value; }

		internal JsonObject ToJson()
		{
			var props = new JsonObject();
			foreach (KeyValuePair<string, object> p in Properties)
				props[p.Key] = p.Value is double ? JsonValue.Create((double)p.Value) : JsonValue.Create((string)p.Value);
			return new JsonObject { ["name"] = Name, ["time"] = Time.ToString("o"), ["properties"] = props };
		}
	}

	public interface IMetricAppender
	{
		void AddMetric(Metric metric);
		void Flush();
	}

	// Metrics wait here until Flush posts them; a failed post puts them back for the next one.
	internal sealed class MetricAppenderImpl : IMetricAppender
	{
		private readonly OnlineSuite m_suite;
		private readonly List<Metric> m_pending = new List<Metric>();

		internal MetricAppenderImpl(OnlineSuite suite) { m_suite = suite; }

		public void AddMetric(Metric metric) { if (metric != null) m_pending.Add(metric); }

		public void Flush()
		{
			if (m_pending.Count == 0) return;
			List<Metric> batch = new List<Metric>(m_pending);
			m_pending.Clear();
			var body = new JsonArray();
			foreach (Metric m in batch) body.Add(m.ToJson());
			var request = new LocalService.Request("os_Metrics", HTTPMethod.POST, body.ToJsonString());
			m_suite.Send(request, response =>
			{
				if (!global::OSuite.StatusCode.IsSuccessful(response.StatusCode)) m_pending.InsertRange(0, batch);
			});
		}
	}
}
