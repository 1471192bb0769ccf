// Stands in for namespaces the project's files import but don't use (a using directive needs the
// namespace to exist); kept in the assembly of the Unity engine stand-in. Each holds one placeholder
// type only.
namespace IWshRuntimeLibrary
{
	internal sealed class NamespacePlaceholder
	{
	}
}

namespace InfoboxInternal
{
	internal sealed class NamespacePlaceholder
	{
	}
}

namespace mainVariables
{
	internal sealed class NamespacePlaceholder
	{
	}
}
