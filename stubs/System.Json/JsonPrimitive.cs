// Stand-in for System.Json (JsonPrimitive): a string, number or boolean.
using System.Globalization;
using System.Text.Json;

namespace System.Json
{
	/// <summary>
	/// A JSON string, number or boolean.
	/// </summary>
	public class JsonPrimitive : JsonValue
	{
		private readonly object value;

		public JsonPrimitive(string value)
		{
			this.value = value;
		}

		public JsonPrimitive(int value)
		{
			this.value = value;
		}

		public JsonPrimitive(uint value)
		{
			this.value = value;
		}

		/// <summary>
		/// For values read by Parse: long, double or bool.
		/// </summary>
		internal JsonPrimitive(object value)
		{
			this.value = value;
		}

		public override T ReadAs<T>()
		{
			if (value is T)
				return (T)value;
			var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (value == null || !(typeof(IConvertible).IsAssignableFrom(type)))
				return base.ReadAs<T>();
			return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		internal override void Write(Utf8JsonWriter writer)
		{
			if (value == null)
				writer.WriteNullValue();
			else if (value is string)
				writer.WriteStringValue((string)value);
			else if (value is bool)
				writer.WriteBooleanValue((bool)value);
			else if (value is double)
				writer.WriteNumberValue((double)value);
			else if (value is uint)
				writer.WriteNumberValue((uint)value);
			else
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
	}
}
