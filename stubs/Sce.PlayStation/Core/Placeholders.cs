// Stand-in for the PSM host's Sce.PlayStation.Core.Globalization and .Collision namespaces: imported by the code but unused, so each only needs to exist.
namespace Sce.PlayStation.Core.Globalization
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sce.PlayStation.Core.Collision
{
	internal static class NamespacePlaceholder
	{
	}
}
