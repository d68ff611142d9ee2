using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

// The maker's JSON object: named values kept in the order they were set or read. Nested objects are
// JSON, arrays are read back as List<object>, integers as long, other numbers as double.
// serialized is canonical (no spaces, the same escapes every time), so serializing what was parsed
// gives the text back unchanged.
public class JSON {

	private Dictionary<string, object> _fields;

	public JSON() {
		_fields = new Dictionary<string, object>();
	}

	// Text that is not a JSON object gives an empty JSON.
	public JSON(string serializedJson) {
		_fields = new Dictionary<string, object>();
		if (string.IsNullOrEmpty(serializedJson)) {
			return;
		}
		try {
			using (JsonDocument document = JsonDocument.Parse(serializedJson)) {
				if (document.RootElement.ValueKind == JsonValueKind.Object) {
					ReadObject(document.RootElement, this);
				}
			}
		} catch (JsonException) {
			_fields.Clear();
		}
	}

	public Dictionary<string, object> fields {
		get { return _fields; }
	}

	// null when the key is absent.
	public object this[string key] {
		get {
			object value;
			if (_fields.TryGetValue(key, out value)) {
				return value;
			}
			return null;
		}
		set {
			_fields[key] = value;
		}
	}

	public string serialized {
		get {
			StringBuilder sb = new StringBuilder();
			WriteValue(sb, this);
			return sb.ToString();
		}
	}

	#region Typed reads

	// null when absent or null.
	public string ToString(string key) {
		object value = this[key];
		if (value == null) {
			return null;
		}
		return value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public int ToInt(string key) {
		return (int)ToLong(key);
	}

	public long ToLong(string key) {
		return LongFrom(this[key]);
	}

	public float ToFloat(string key) {
		return (float)DoubleFrom(this[key]);
	}

	public bool ToBoolean(string key) {
		object value = this[key];
		if (value is bool) {
			return (bool)value;
		}
		if (value is string) {
			return ((string)value).Equals("true", StringComparison.OrdinalIgnoreCase);
		}
		return value != null && DoubleFrom(value) != 0;
	}

	// When the key is absent (or holds no object) an empty JSON is stored under it and returned.
	public JSON ToJSON(string key) {
		JSON json = this[key] as JSON;
		if (json == null) {
			json = new JSON();
			_fields[key] = json;
		}
		return json;
	}

	// An empty array when the key is absent; takes arrays and lists of any element type.
	public T[] ToArray<T>(string key) {
		object value = this[key];
		if (value is T[]) {
			return (T[])value;
		}
		IEnumerable items = value as IEnumerable;
		if (items == null || value is string || value is JSON) {
			return new T[0];
		}
		List<T> result = new List<T>();
		foreach (object item in items) {
			result.Add((T)ConvertItem(item, typeof(T)));
		}
		return result.ToArray();
	}

	#endregion

	#region Conversions

	private static long LongFrom(object value) {
		if (value == null || value is JSON) {
			return 0;
		}
		if (value is long) {
			return (long)value;
		}
		if (value is int) {
			return (int)value;
		}
		if (value is uint) {
			return (uint)value;
		}
		if (value is bool) {
			return (bool)value ? 1 : 0;
		}
		if (value is double || value is float || value is decimal) {
			return (long)Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}
		if (value is string) {
			long l;
			if (long.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) {
				return l;
			}
			double d;
			if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
				return (long)d;
			}
			return 0;
		}
		if (value is IConvertible) {
			return Convert.ToInt64(value, CultureInfo.InvariantCulture);
		}
		return 0;
	}

	private static double DoubleFrom(object value) {
		if (value == null || value is JSON) {
			return 0;
		}
		if (value is bool) {
			return (bool)value ? 1 : 0;
		}
		if (value is string) {
			double d;
			if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
				return d;
			}
			return 0;
		}
		if (value is IConvertible) {
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}
		return 0;
	}

	private static object ConvertItem(object item, Type type) {
		if (item != null && type.IsInstanceOfType(item)) {
			return item;
		}
		if (type == typeof(string)) {
			return item == null ? null : Convert.ToString(item, CultureInfo.InvariantCulture);
		}
		if (type == typeof(int)) {
			return (int)LongFrom(item);
		}
		if (type == typeof(uint)) {
			return (uint)LongFrom(item);
		}
		if (type == typeof(long)) {
			return LongFrom(item);
		}
		if (type == typeof(float)) {
			return (float)DoubleFrom(item);
		}
		if (type == typeof(double)) {
			return DoubleFrom(item);
		}
		if (type == typeof(bool)) {
			return item is bool ? item : DoubleFrom(item) != 0;
		}
		if (type.IsValueType) {
			return Activator.CreateInstance(type);
		}
		return null;
	}

	#endregion

	#region Parsing

	private static void ReadObject(JsonElement element, JSON json) {
		foreach (JsonProperty property in element.EnumerateObject()) {
			json[property.Name] = ReadValue(property.Value);
		}
	}

	private static object ReadValue(JsonElement element) {
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			JSON json = new JSON();
			ReadObject(element, json);
			return json;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach (JsonElement item in element.EnumerateArray()) {
				list.Add(ReadValue(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			long l;
			if (element.TryGetInt64(out l)) {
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

	#endregion

	#region Writing

	private static void WriteValue(StringBuilder sb, object value) {
		if (value == null) {
			sb.Append("null");
		} else if (value is JSON) {
			WriteObject(sb, (JSON)value);
		} else if (value is string) {
			WriteString(sb, (string)value);
		} else if (value is bool) {
			sb.Append((bool)value ? "true" : "false");
		} else if (value is Enum) {
			sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
		} else if (value is float) {
			sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
		} else if (value is double) {
			sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
		} else if (value.GetType().IsPrimitive && !(value is char)) {
			sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		} else if (value is IEnumerable) {
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value) {
				if (!first) {
					sb.Append(',');
				}
				first = false;
				WriteValue(sb, item);
			}
			sb.Append(']');
		} else {
			WriteString(sb, value.ToString());
		}
	}

	private static void WriteObject(StringBuilder sb, JSON json) {
		sb.Append('{');
		bool first = true;
		foreach (KeyValuePair<string, object> pair in json._fields) {
			if (!first) {
				sb.Append(',');
			}
			first = false;
			WriteString(sb, pair.Key);
			sb.Append(':');
			WriteValue(sb, pair.Value);
		}
		sb.Append('}');
	}

	private static void WriteString(StringBuilder sb, string s) {
		sb.Append('"');
		foreach (char c in s) {
			switch (c) {
			case '"':
				sb.Append("\\\"");
				break;
			case '\\':
				sb.Append("\\\\");
				break;
			case '\n':
				sb.Append("\\n");
				break;
			case '\r':
				sb.Append("\\r");
				break;
			case '\t':
				sb.Append("\\t");
				break;
			case '\b':
				sb.Append("\\b");
				break;
			case '\f':
				sb.Append("\\f");
				break;
			default:
				if (c < ' ') {
					sb.Append("\\u");
					sb.Append(((int)c).ToString("x4"));
				} else {
					sb.Append(c);
				}
				break;
			}
		}
		sb.Append('"');
	}

	#endregion
}
