// Stand-in for System.Json (JsonObject): members in insertion order, written as JSON by ToString.
using System.Collections.Generic;
using System.Text.Json;

namespace System.Json
{
	/// <summary>
	/// A JSON object; a later member with the same key replaces an earlier one.
	/// </summary>
	public class JsonObject : JsonValue
	{
		private readonly Dictionary<string, JsonValue> members = new Dictionary<string, JsonValue>();

		public JsonObject(params KeyValuePair<string, JsonValue>[] items)
		{
			if (items == null)
				return;
			foreach (var item in items)
				members[item.Key] = item.Value;
		}

		public override JsonValue this[string key]
		{
			get { return members[key]; }
		}

		public override int Count
		{
			get { return members.Count; }
		}

		public override bool ContainsKey(string key)
		{
			return members.ContainsKey(key);
		}

		internal override void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (var member in members)
			{
				writer.WritePropertyName(member.Key);
				WriteValue(writer, member.Value);
			}
			writer.WriteEndObject();
		}
	}
}
