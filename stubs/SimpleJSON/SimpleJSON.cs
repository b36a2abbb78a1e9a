// Stands in for the SimpleJSON plug-in (a one-file JSON reader for Unity, namespace SimpleJSON),
// which no package registry serves. Only what the game calls: JSON.Parse, a node's string
// indexer and Value. It hands on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string json)
		{
			return new JSONNode(JsonNode.Parse(json));
		}
	}

	public class JSONNode
	{
		private readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		/// <summary>The member of an object; an absent member is an empty node.</summary>
		public JSONNode this[string key]
		{
			get
			{
				JsonNode child = null;
				if (node is JsonObject obj)
				{
					obj.TryGetPropertyValue(key, out child);
				}
				return new JSONNode(child);
			}
		}

		/// <summary>The text of a string or number; "" for an empty node, an object or an array.</summary>
		public string Value
		{
			get
			{
				if (!(node is JsonValue value))
				{
					return "";
				}
				JsonElement element = value.GetValue<JsonElement>();
				return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
			}
		}
	}
}
