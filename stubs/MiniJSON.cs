// Stands in for MiniJSON (namespace MiniJSON), the small JSON parser that the Unity projects of the
// time carried. The parsing is handed to System.Text.Json; the result has MiniJSON's shape:
// Dictionary<string, object>, List<object>, long (integers), double (other numbers), string, bool
// and null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {

	public static class Json {

		public static object Deserialize(string json) {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return ValueOf(document.RootElement);
			}
		}

		private static object ValueOf(JsonElement element) {
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject()) {
						dict[property.Name] = ValueOf(property.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray()) {
						list.Add(ValueOf(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long integer;
					if (element.TryGetInt64(out integer)) {
						return integer;
					}
					return element.GetDouble();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return element.GetBoolean();
				default:
					return null;
			}
		}
	}
}
