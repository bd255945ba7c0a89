// Stand-in for the JSONObject plug-in (a global JSON class): the parsing is handed on to
// System.Text.Json; only the constructor from text, GetField and ToString are offered.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement element;

	/// <summary>Parses the text; malformed JSON throws JsonException.</summary>
	public JSONObject (string json) {
		using (JsonDocument document = JsonDocument.Parse(json)) {
			element = document.RootElement.Clone();
		}
	}

	JSONObject (JsonElement element) {
		this.element = element;
	}

	/// <summary>The named field of an object, or null when there is none.</summary>
	public JSONObject GetField (string name) {
		JsonElement field;
		if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out field)) {
			return new JSONObject(field);
		}
		return null;
	}

	/// <summary>The value as JSON text (a number as its digits, a string with its quotes).</summary>
	public override string ToString () {
		return element.GetRawText();
	}
}
