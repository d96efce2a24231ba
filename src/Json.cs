/*
 * Parses one JSON text once and reads top-level properties by key, taking numbers either as JSON
 * numbers or as numeric strings.
 */
using System.Text.Json;

/// <summary>
/// A server's answer: one JSON object.
/// </summary>
public class Json {

	JsonElement root;

	public Json(string text) {
		root = JsonDocument.Parse(text).RootElement;
	}

	public int getInt(string key) {
		// A missing key throws KeyNotFoundException.
		JsonElement e = root.GetProperty(key);
		return e.ValueKind == JsonValueKind.String ? int.Parse(e.GetString()) : e.GetInt32();
	}

	public string getStr(string key) {
		JsonElement e = root.GetProperty(key);
		return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
	}
}
