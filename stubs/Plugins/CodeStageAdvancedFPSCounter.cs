// Stand-in for the Code Stage Advanced FPS Counter plug-in: TheDevice.cs only has
// `using CodeStage.AdvancedFPSCounter.CountersData;` and uses nothing from it.

namespace CodeStage.AdvancedFPSCounter.CountersData
{
	// Placeholder: a namespace exists only when it holds a type.
	internal static class CountersDataPlaceholder
	{
	}
}
