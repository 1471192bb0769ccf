// Stand-in for the TouchScript touch-input library the project's files name in their using
// directives. The project calls none of its types, so each namespace only holds a marker that makes
// it exist in the assembly.
namespace TouchScript
{
	internal static class NamespaceMarker { }
}

namespace TouchScript.Gestures
{
	internal static class NamespaceMarker { }
}
