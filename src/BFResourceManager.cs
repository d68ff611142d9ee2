using System;
using System.Collections.Generic;

// The player's named counters (flour, meowbux, food, captureBread, treat1..4), saved as a JSON
// object of name to value.
public class BFResourceManager
{
	// name, new value, old value.
	public event Action<string, int, int> OnResourceChanged;

	private Dictionary<string, int> Values = new Dictionary<string, int>();

	public BFResourceManager(JSON json)
	{
		foreach (string name in json.fields.Keys)
		{
			Values[name] = json.ToInt(name);
		}
	}

	// 0 for a resource never set.
	public int Resource(string name)
	{
		int value;
		Values.TryGetValue(name, out value);
		return value;
	}

	public void AddValue(int value, string name)
	{
		int oldValue = Resource(name);
		Values[name] = oldValue + value;
		if (OnResourceChanged != null)
		{
			OnResourceChanged(name, oldValue + value, oldValue);
		}
	}

	public JSON Serialize()
	{
		JSON json = new JSON();
		foreach (KeyValuePair<string, int> pair in Values)
		{
			json[pair.Key] = pair.Value;
		}
		return json;
	}

	public override string ToString()
	{
		return "[BFResourceManager: " + Serialize().serialized + "]";
	}
}
