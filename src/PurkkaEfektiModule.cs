/*
 * Empty module that only publishes the screen effect camera name.
 */
using UnityEngine;

public class PurkkaEfektiModule : AbstractModule
{
	public const string SCREEN_EFFECT_CAMERA_NAME	= "ScreenEffectCamera";
	
	public PurkkaEfektiModule()
	{
	}
}
