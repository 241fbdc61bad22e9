namespace _1A25B0A83
{
	/// <summary>
	/// Output channels of the story tools: error, highlighted, warning and plain lines, a dialog,
	/// an info and a status line, flush and clear.
	/// </summary>
	public interface IOutput
	{
		void _145EFAE88(string message, bool flag);

		void _1CEC5F911(string message, bool flag);

		void _1260ACCFA(string message, bool flag);

		void _12C2FD698(string message, bool flag);

		void _140A7A799(string title, string message);

		void _163A400F1(string message);

		void _1B86EC22A(string message);

		void _182DD07DA();

		void _1E42CA95D();
	}
}
