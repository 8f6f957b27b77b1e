/*
 * Adds nothing beyond what AbstractModule supplies and has no members of its own.
 */
using UnityEngine;

public class ChartboostModule : AbstractModule
{
	public ChartboostModule()
	{
	}
}
