using System;
using System.Collections.Generic;

// The player's named counters (flour, meowbux, food, captureBread, treat1..4), saved as a JSON
// object of name to value.
public class BFResourceManager {

	// name, new value, old value.
	public event Action<string, int, int> OnResourceChanged;

	private Dictionary<string, int> Values;

	public BFResourceManager(JSON json) {
		Values = new Dictionary<string, int>();
		foreach (string name in json.fields.Keys) {
			Values[name] = json.ToInt(name);
		}
	}

	// 0 for a resource never set.
	public int Resource(string name) {
		int value;
		if (Values.TryGetValue(name, out value)) {
			return value;
		}
		return 0;
	}

	public void AddValue(int value, string name) {
		int oldValue = Resource(name);
		int newValue = oldValue + value;
		Values[name] = newValue;
		if (OnResourceChanged != null) {
			OnResourceChanged(name, newValue, oldValue);
		}
	}

	public JSON Serialize() {
		JSON json = new JSON();
		foreach (KeyValuePair<string, int> pair in Values) {
			json[pair.Key] = pair.Value;
		}
		return json;
	}

	public override string ToString() {
		return "[BFResourceManager: " + Serialize().serialized + "]";
	}
}
