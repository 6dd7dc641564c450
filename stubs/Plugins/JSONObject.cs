// Stand-in for the JSONObject plug-in (a JSON tree read from text): the parsing is handed on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	private readonly JsonElement m_Value;	// Undefined for invalid text (the plug-in's null object)

	public JSONObject(string json)
	{
		try
		{
			m_Value = JsonSerializer.Deserialize<JsonElement>(json);
		}
		catch (JsonException)
		{
		}
	}

	private JSONObject(JsonElement value)
	{
		m_Value = value;
	}

	public JSONObject this[string key]
	{
		get
		{
			return m_Value.ValueKind == JsonValueKind.Object && m_Value.TryGetProperty(key, out JsonElement field) ? new JSONObject(field) : null;
		}
	}

	public string str
	{
		get { return m_Value.ValueKind == JsonValueKind.String ? m_Value.GetString() : null; }
	}

	public override string ToString()
	{
		return m_Value.ValueKind == JsonValueKind.Undefined ? "null" : m_Value.GetRawText();
	}
}
