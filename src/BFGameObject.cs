using System;

// Base of the player's objects that are made from a definition (kittens, breads). Saved as the
// object's own fields plus the code of its definition under "def-code".
public abstract class BFGameObject {

	public const string KDefinitionCodeKey = "def-code";

	public BFGameObject(BFGameObjectDef def) {
		Definition = def;
	}

	public BFGameObject(JSON dict) {
		uint code = (uint)dict.ToInt(KDefinitionCodeKey);
		Definition = BFSingleton<BFGameObjectDefinitions>.Instance.DefinitionWithCode(DefinitionClass, code);
	}

	public BFGameObjectDef Definition { get; private set; }

	// The class of definition this object is made from.
	public abstract Type DefinitionClass { get; }

	public virtual JSON ConcreteSerialize() {
		return new JSON();
	}

	public JSON Serialize() {
		JSON json = ConcreteSerialize();
		json[KDefinitionCodeKey] = Definition.Code;
		return json;
	}
}
