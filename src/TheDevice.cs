/*
 * Sets a static performance tier from system memory in MB on Awake: above 720 gives 3, 513 to 720
 * gives 2, and 512 or less gives 1.
 */
using UnityEngine;
using CodeStage.AdvancedFPSCounter.CountersData;

public class TheDevice : MonoBehaviour
{
	
	const int QUALITY_LOW_MEM_LIMIT = 720;
	const int QUALITY_LOWEST_MEM_LIMIT = 512;
	public static int performanceTier;
	
	void Awake()
	{
		int sysMem = SystemInfo.systemMemorySize;
		if (sysMem > QUALITY_LOW_MEM_LIMIT)
		{
			performanceTier = 3;
		}
		else if (sysMem > QUALITY_LOWEST_MEM_LIMIT)
		{
			performanceTier = 2;
		}
		else
		{
			performanceTier = 1;
		}
	}
	
}
