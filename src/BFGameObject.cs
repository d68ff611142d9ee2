using System;

// Base of the player's objects that are made from a definition (kittens, breads). Saved as the
// object's own fields plus the code of its definition under "def-code".
public abstract class BFGameObject
{
	public BFGameObject(BFGameObjectDef def)
	{
		Definition = def;
	}

	public BFGameObject(JSON dict)
	{
		Definition = BFSingleton<BFGameObjectDefinitions>.Instance.DefinitionWithCode(DefinitionClass, (uint)dict.ToInt("def-code"));
	}

	public BFGameObjectDef Definition { get; private set; }

	// The class of definition this object is made from.
	public abstract Type DefinitionClass { get; }

	public abstract JSON ConcreteSerialize();

	public JSON Serialize()
	{
		JSON json = ConcreteSerialize();
		json["def-code"] = Definition.Code;
		return json;
	}
}
