/*
 * Implements IOutput by sending each message kind to T_EE003B9D's Log, LogWarning or LogError,
 * adding a prefix or a color tag for some kinds. No member uses its bool parameter, and two
 * members do nothing.
 */
using _1A25B0A83;

namespace _1A25B0A83
{
	internal class DebugOutput : IOutput
	{

		public DebugOutput()
		{
		}

		void IOutput._145EFAE88(string message, bool flag)
		{
			T_EE003B9D.LogError(message);
		}

		void IOutput._1CEC5F911(string message, bool flag)
		{
			// Wrapped in a rich-text color tag, so consoles that render rich text show it in blue.
			T_EE003B9D.Log(string.Concat("<color=#0000f0ff>", message, "</color>"));
		}

		void IOutput._1260ACCFA(string message, bool flag)
		{
			T_EE003B9D.LogWarning(message);
		}

		/// <summary>
		/// Title and message are logged as two separate error lines.
		/// </summary>
		void IOutput._140A7A799(string title, string message)
		{
			T_EE003B9D.LogError(string.Concat("Dialog: ", title));
			T_EE003B9D.LogError(string.Concat("Dialog: ", message));
		}

		void IOutput._12C2FD698(string message, bool flag)
		{
			T_EE003B9D.Log(message);
		}

		void IOutput._163A400F1(string message)
		{
			T_EE003B9D.Log(string.Concat("Info: ", message));
		}

		void IOutput._182DD07DA()
		{
		}

		void IOutput._1E42CA95D()
		{
		}

		void IOutput._1B86EC22A(string message)
		{
			T_EE003B9D.Log(string.Concat("Status: ", message));
		}
	}
}
