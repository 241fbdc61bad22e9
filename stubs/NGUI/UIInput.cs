// Stand-in for NGUI (Tasharen's UI plugin): UIInput keeps a validated text value shown on its label and runs onSubmit when submitted; no keyboard is read.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
	public enum OnReturnKey { Default, Submit, NewLine }

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public Validation validation = Validation.None;
	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public int characterLimit;
	public string defaultText = "";
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = Validate(value ?? "");
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) { UpdateLabel(); return; }
			mValue = v;
			UpdateLabel();
			Run(onChange);
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set { if (value) selection = this; else if (selection == this) selection = null; }
	}

	public string Validate(string text)
	{
		if (validation == Validation.None) return text;
		var sb = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			bool ok;
			switch (validation)
			{
				case Validation.Integer: ok = char.IsDigit(c) || (c == '-' && sb.Length == 0); break;
				case Validation.Float: ok = char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && sb.ToString().IndexOf('.') < 0); break;
				case Validation.Alphanumeric: ok = char.IsLetterOrDigit(c); break;
				case Validation.Username: ok = char.IsLetterOrDigit(c) || c == '_' || c == '-'; break;
				case Validation.Name: ok = char.IsLetter(c) || c == ' ' || c == '\''; break;
				default: ok = c != '/' && c != '\\' && c != ':' && c != '*' && c != '?' && c != '"' && c != '<' && c != '>' && c != '|'; break;
			}
			if (ok) sb.Append(validation == Validation.Username ? char.ToLowerInvariant(c) : c);
		}
		return sb.ToString();
	}

	// Shows the value on the label, or the default text while the value is empty and not being typed.
	public void UpdateLabel()
	{
		if (label == null) return;
		label.text = string.IsNullOrEmpty(mValue) && !isSelected ? defaultText : mValue;
	}

	// What pressing return does when onReturnKey submits.
	public void Submit()
	{
		Run(onSubmit);
	}

	private void Run(List<EventDelegate> list)
	{
		if (!EventDelegate.IsValid(list)) return;
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}
}
