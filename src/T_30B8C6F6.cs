using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Loose JSON reading for server responses: objects come back as Hashtable, arrays as ArrayList,
/// numbers as double, and true/false as bool.
/// </summary>
public class T_30B8C6F6
{
	public enum eSerializeFormat
	{
		kStreamlined
	}

	/// <summary>
	/// Returns null when the text is not valid JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		try
		{
			// Date-like strings stay strings.
			JsonTextReader reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
			return ToPlainValue(JToken.ReadFrom(reader));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object ToPlainValue(JToken token)
	{
		switch (token.Type)
		{
		case JTokenType.Object:
			Hashtable table = new Hashtable();
			foreach (JProperty property in ((JObject)token).Properties())
			{
				table[property.Name] = ToPlainValue(property.Value);
			}
			return table;
		case JTokenType.Array:
			ArrayList list = new ArrayList();
			foreach (JToken item in (JArray)token)
			{
				list.Add(ToPlainValue(item));
			}
			return list;
		case JTokenType.Integer:
		case JTokenType.Float:
			return token.Value<double>();
		case JTokenType.Boolean:
			return token.Value<bool>();
		case JTokenType.Null:
		case JTokenType.Undefined:
			return null;
		default:
			return (string)token;
		}
	}
}
