// Namespaces of the maker's libraries that some files import with `using` but take nothing from.
// C# needs each to exist; the internal class in each only makes it exist (BFLib.Json.Wrapper makes
// BFLib.Json too).

namespace BFSerialization
{
	internal class BFSerializationNamespace
	{
	}
}

namespace BFLocalization
{
	internal class BFLocalizationNamespace
	{
	}
}

namespace BFLib.Json.Wrapper
{
	internal class BFLibJsonWrapperNamespace
	{
	}
}
