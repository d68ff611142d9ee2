using System;
using System.Collections.Generic;
using UnityEngine;

// Loads the definitions file and keeps its definitions by class and code.
// File layout: {"groups": [{"class": "BKRegionDef", "items": [{"code": 1, ...}, ...]}, ...]}, one group
// a class. Groups are built in file order, each item with `new <class>(JSON)`, and every definition is
// registered as soon as it is built, because constructors look up the definitions they refer to.
public class BFGameObjectDefinitions : BFSingleton<BFGameObjectDefinitions>
{
	private Dictionary<Type, Dictionary<uint, BFGameObjectDef>> Definitions = new Dictionary<Type, Dictionary<uint, BFGameObjectDef>>();

	public void LoadFromFile(string fileName)
	{
		Definitions.Clear();
		TextAsset asset = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		foreach (JSON group in new JSON(asset.text).ToArray<JSON>("groups"))
		{
			Type type = Type.GetType(group.ToString("class"));
			Dictionary<uint, BFGameObjectDef> byCode = new Dictionary<uint, BFGameObjectDef>();
			Definitions[type] = byCode;
			foreach (JSON item in group.ToArray<JSON>("items"))
			{
				BFGameObjectDef def = (BFGameObjectDef)Activator.CreateInstance(type, item);
				byCode[def.Code] = def;
			}
		}
	}

	// null when absent.
	public BFGameObjectDef DefinitionWithCode(Type type, uint code)
	{
		Dictionary<uint, BFGameObjectDef> byCode;
		BFGameObjectDef def = null;
		if (Definitions.TryGetValue(type, out byCode))
		{
			byCode.TryGetValue(code, out def);
		}
		return def;
	}

	// In file order.
	public IEnumerable<BFGameObjectDef> AllDefinitions(Type type)
	{
		return Definitions[type].Values;
	}
}
