using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

// The maker's JSON object: named values kept in the order they were set or read. Nested objects are
// JSON, arrays are read back as List<object>, integers as long, other numbers as double.
// serialized is canonical (no spaces, the same escapes every time), so serializing what was parsed
// gives the text back unchanged.
public class JSON
{
	public readonly Dictionary<string, object> fields = new Dictionary<string, object>();

	public JSON()
	{
	}

	// Broken text gives an empty JSON.
	public JSON(string serializedJson)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(serializedJson))
			{
				ReadObject(document.RootElement, this);
			}
		}
		catch (JsonException)
		{
		}
	}

	// null when the key is absent.
	public object this[string key]
	{
		get
		{
			object value;
			fields.TryGetValue(key, out value);
			return value;
		}
		set
		{
			fields[key] = value;
		}
	}

	public string serialized
	{
		get
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				WriteValue(writer, this);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	// The typed reads give null, 0 or false when the key is absent.
	public string ToString(string key)
	{
		return this[key] as string;
	}

	public int ToInt(string key)
	{
		return (int)ToLong(key);
	}

	public long ToLong(string key)
	{
		object value = this[key];
		if (value is double)
		{
			return (long)(double)value;
		}
		return Convert.ToInt64(value, CultureInfo.InvariantCulture);
	}

	public float ToFloat(string key)
	{
		return Convert.ToSingle(this[key], CultureInfo.InvariantCulture);
	}

	public bool ToBoolean(string key)
	{
		return this[key] as bool? ?? false;
	}

	// An empty JSON when the key is absent.
	public JSON ToJSON(string key)
	{
		return this[key] as JSON ?? new JSON();
	}

	// An empty array when the key is absent; takes arrays and lists.
	public T[] ToArray<T>(string key)
	{
		IEnumerable items = this[key] as IEnumerable ?? new T[0];
		return items.Cast<object>().Select(item => (T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture)).ToArray();
	}

	private static void ReadObject(JsonElement element, JSON json)
	{
		foreach (JsonProperty property in element.EnumerateObject())
		{
			json[property.Name] = ReadValue(property.Value);
		}
	}

	private static object ReadValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			JSON json = new JSON();
			ReadObject(element, json);
			return json;
		case JsonValueKind.Array:
			return element.EnumerateArray().Select(ReadValue).ToList();
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			long l;
			if (element.TryGetInt64(out l))
			{
				return l;
			}
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}

	private static void WriteValue(Utf8JsonWriter writer, object value)
	{
		JSON json = value as JSON;
		if (json != null)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, object> pair in json.fields)
			{
				writer.WritePropertyName(pair.Key);
				WriteValue(writer, pair.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable && !(value is string))
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				WriteValue(writer, item);
			}
			writer.WriteEndArray();
		}
		else
		{
			JsonSerializer.Serialize(writer, value);
		}
	}
}
