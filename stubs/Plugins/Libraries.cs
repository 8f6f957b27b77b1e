// Stand-in for the Libraries namespace: Achievement.cs only has `using Libraries;` and uses nothing from it.

namespace Libraries
{
	// Placeholder: a namespace exists only when it holds a type.
	internal static class LibrariesPlaceholder
	{
	}
}
