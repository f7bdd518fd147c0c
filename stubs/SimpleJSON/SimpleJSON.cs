// Replacement for the SimpleJSON library (no registry serves it): only what the game calls,
// the parsing handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonElement element;

		internal JSONNode(JsonElement element) { this.element = element; }

		public JSONNode this[string key]
		{
			get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) ? new JSONNode(value) : new JSONNode(default(JsonElement)); }
		}

		public JSONNode this[int index] { get { return new JSONNode(element[index]); } }

		public int Count { get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; } }

		public string Value
		{
			get
			{
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Undefined: case JsonValueKind.Null: return string.Empty;
					default: return element.GetRawText();
				}
			}
		}

		public int AsInt { get { int.TryParse(Value, out int i); return i; } }

		public static implicit operator string(JSONNode node) { return node.Value; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string json) { return new JSONNode(JsonDocument.Parse(json).RootElement); }
	}
}
