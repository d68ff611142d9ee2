using System.Collections.Generic;
using System.Linq;

// Base of every definition read from the definitions file. A definition is known by its class and
// its code; the lookups go to the definitions loaded by BFGameObjectDefinitions.
public class BFGameObjectDef
{
	public BFGameObjectDef(JSON dict)
	{
		Code = (uint)dict.ToInt("code");
	}

	public uint Code { get; private set; }

	// null when no definition of that class has the code.
	public static T DefinitionWithCode<T>(uint code) where T : BFGameObjectDef
	{
		return (T)BFSingleton<BFGameObjectDefinitions>.Instance.DefinitionWithCode(typeof(T), code);
	}

	public static bool IsAvailableDefinitionWithCode<T>(uint code) where T : BFGameObjectDef
	{
		return DefinitionWithCode<T>(code) != null;
	}

	// Every definition of the class, in file order, in a new list.
	public static List<T> AllDefinitions<T>() where T : BFGameObjectDef
	{
		return BFSingleton<BFGameObjectDefinitions>.Instance.AllDefinitions(typeof(T)).Cast<T>().ToList();
	}
}
