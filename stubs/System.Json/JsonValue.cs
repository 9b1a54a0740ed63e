// Stand-in for System.Json (JsonValue): parsing and writing are handed on to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace System.Json
{
	/// <summary>
	/// A JSON value: an object, an array or a primitive. A JSON null is read as a null reference.
	/// </summary>
	public abstract class JsonValue
	{
		/// <summary>
		/// Member of an object; a missing key throws KeyNotFoundException.
		/// </summary>
		public virtual JsonValue this[string key]
		{
			get { throw new InvalidOperationException("Not a JSON object"); }
		}

		/// <summary>
		/// Element of an array.
		/// </summary>
		public virtual JsonValue this[int index]
		{
			get { throw new InvalidOperationException("Not a JSON array"); }
		}

		/// <summary>
		/// Number of members of an object or elements of an array.
		/// </summary>
		public virtual int Count
		{
			get { throw new InvalidOperationException("Not a JSON object or array"); }
		}

		public virtual bool ContainsKey(string key)
		{
			throw new InvalidOperationException("Not a JSON object");
		}

		/// <summary>
		/// The value as T: a primitive is converted (e.g. a number to string or int), an object or
		/// array only to its own type. Throws InvalidCastException or FormatException otherwise.
		/// </summary>
		public virtual T ReadAs<T>()
		{
			if (this is T)
				return (T)(object)this;
			throw new InvalidCastException("Cannot read " + GetType().Name + " as " + typeof(T).Name);
		}

		/// <summary>
		/// Reads JSON text (an object, array, string, number, boolean or null).
		/// </summary>
		public static JsonValue Parse(string jsonString)
		{
			using (var document = JsonDocument.Parse(jsonString))
			{
				return fromElement(document.RootElement);
			}
		}

		/// <summary>
		/// The value as compact JSON text.
		/// </summary>
		public override string ToString()
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream))
				{
					Write(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		internal abstract void Write(Utf8JsonWriter writer);

		internal static void WriteValue(Utf8JsonWriter writer, JsonValue value)
		{
			if (value == null)
				writer.WriteNullValue();
			else
				value.Write(writer);
		}

		private static JsonValue fromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var members = new List<KeyValuePair<string, JsonValue>>();
					foreach (var property in element.EnumerateObject())
						members.Add(new KeyValuePair<string, JsonValue>(property.Name, fromElement(property.Value)));
					return new JsonObject(members.ToArray());
				case JsonValueKind.Array:
					var items = new List<JsonValue>();
					foreach (var item in element.EnumerateArray())
						items.Add(fromElement(item));
					return new JsonArray(items);
				case JsonValueKind.String:
					return new JsonPrimitive(element.GetString());
				case JsonValueKind.Number:
					long integer;
					if (element.TryGetInt64(out integer))
						return new JsonPrimitive((object)integer);
					return new JsonPrimitive((object)element.GetDouble());
				case JsonValueKind.True:
					return new JsonPrimitive((object)true);
				case JsonValueKind.False:
					return new JsonPrimitive((object)false);
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// A JSON array, as Parse returns it.
	/// </summary>
	public class JsonArray : JsonValue
	{
		private readonly List<JsonValue> items;

		internal JsonArray(List<JsonValue> items)
		{
			this.items = items;
		}

		public override JsonValue this[int index]
		{
			get { return items[index]; }
		}

		public override int Count
		{
			get { return items.Count; }
		}

		internal override void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (var item in items)
				WriteValue(writer, item);
			writer.WriteEndArray();
		}
	}
}
