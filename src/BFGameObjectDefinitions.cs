using System;
using System.Collections.Generic;
using UnityEngine;

// Loads the definitions file and keeps its definitions by class and code.
// File layout: {"groups": [{"class": "BKRegionDef", "items": [{"code": 1, ...}, ...]}, ...]}.
// Groups are built in file order, each item with `new <class>(JSON)`, and every definition is
// registered as soon as it is built, because constructors look up the definitions they refer to.
public class BFGameObjectDefinitions : BFSingleton<BFGameObjectDefinitions> {

	public const string KGroupsKey = "groups";
	public const string KClassKey = "class";
	public const string KItemsKey = "items";

	private Dictionary<Type, List<BFGameObjectDef>> DefinitionsByClass = new Dictionary<Type, List<BFGameObjectDef>>();
	private Dictionary<Type, Dictionary<uint, BFGameObjectDef>> DefinitionsByCode = new Dictionary<Type, Dictionary<uint, BFGameObjectDef>>();

	public void LoadFromFile(string fileName) {
		DefinitionsByClass.Clear();
		DefinitionsByCode.Clear();

		TextAsset asset = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		if (asset == null) {
			Debug.LogError("***Definitions*** file not found: " + fileName);
			return;
		}

		JSON file = new JSON(asset.text);
		foreach (JSON group in file.ToArray<JSON>(KGroupsKey)) {
			string className = group.ToString(KClassKey);
			Type type = Type.GetType(className);
			if (type == null) {
				Debug.LogError("***Definitions*** unknown class: " + className);
				continue;
			}
			foreach (JSON item in group.ToArray<JSON>(KItemsKey)) {
				BFGameObjectDef def = (BFGameObjectDef)Activator.CreateInstance(type, item);
				Add(type, def);
			}
		}
	}

	private void Add(Type type, BFGameObjectDef def) {
		if (!DefinitionsByClass.ContainsKey(type)) {
			DefinitionsByClass[type] = new List<BFGameObjectDef>();
			DefinitionsByCode[type] = new Dictionary<uint, BFGameObjectDef>();
		}
		DefinitionsByClass[type].Add(def);
		DefinitionsByCode[type][def.Code] = def;
	}

	// null when absent.
	public BFGameObjectDef DefinitionWithCode(Type type, uint code) {
		Dictionary<uint, BFGameObjectDef> byCode;
		BFGameObjectDef def;
		if (DefinitionsByCode.TryGetValue(type, out byCode) && byCode.TryGetValue(code, out def)) {
			return def;
		}
		return null;
	}

	public List<BFGameObjectDef> AllDefinitions(Type type) {
		List<BFGameObjectDef> defs;
		if (DefinitionsByClass.TryGetValue(type, out defs)) {
			return defs;
		}
		return new List<BFGameObjectDef>();
	}
}
