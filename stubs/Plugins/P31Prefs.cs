// Stand-in for the Prime31 P31Prefs helper: synchronize() writes the engine's PlayerPrefs to storage.
using UnityEngine;

public static class P31Prefs
{
	public static void synchronize()
	{
		PlayerPrefs.Save();
	}
}
