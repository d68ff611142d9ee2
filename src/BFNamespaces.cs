// Namespaces of the maker's libraries that some files import with `using` but take nothing from.
// C# needs each to exist; the internal class in each only makes it exist.

namespace BFSerialization {
	internal class BFSerializationNamespace {
	}
}

namespace BFLocalization {
	internal class BFLocalizationNamespace {
	}
}

namespace BFLib {
	internal class BFLibNamespace {
	}
}

namespace BFLib.Json {
	internal class BFLibJsonNamespace {
	}
}

namespace BFLib.Json.Wrapper {
	internal class BFLibJsonWrapperNamespace {
	}
}
