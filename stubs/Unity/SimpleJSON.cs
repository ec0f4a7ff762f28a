// Stand-in for the SimpleJSON library: the members that the game's scripts call, parsed by
// System.Text.Json. A missing key or index gives a node whose Value is "".
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		JsonElement? e;
		public JSONNode(JsonElement? e) => this.e = e;
		public JSONNode this[int i] => new JSONNode(e?.ValueKind == JsonValueKind.Array && i < e.Value.GetArrayLength() ? e.Value[i] : null);
		public JSONNode this[string key] => new JSONNode(e?.ValueKind == JsonValueKind.Object && e.Value.TryGetProperty(key, out var v) ? v : null);
		public string Value => e?.ValueKind switch
		{
			JsonValueKind.String => e.Value.GetString(),
			JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => e.Value.GetRawText(),
			_ => ""
		};
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
	}
}
