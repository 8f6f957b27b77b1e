/*
 * Checks at start and on each resume whether AppHook.TestIfSchoolIsInstalled passes or the saved
 * ofs count exceeds 4. Either case saves the fps flag, removes the prize tag, plays particles,
 * dispatches SchoolUnlock and destroys this component.
 */
using UnityEngine;

public class UnlockFps : MonoBehaviour 
{

	public static bool increasedStoreVisitCountOnThisRond = false;

	void Start()
	{
		// Already unlocked, so the component removes itself without checking.
		if(SaveManager.loadValueBool("fps"))
		{
			Destroy(this);
			return;
		}
		// test if already installed
		OnApplicationPause(false);
	}

	void OnApplicationPause(bool _paused)
	{
		if(!_paused && !SaveManager.loadValueBool("fps"))
		{
			checkIfBecameUnlocked();
		}
	}

	void checkIfBecameUnlocked()
	{
		if(AppHook.TestIfSchoolIsInstalled())
		{
			SaveManager.saveValue("fps", true);
			showEffect();
			return;
		}
		checkFailsafe();
	}

	void checkFailsafe()
	{
		// Needs a count of 5 or more.
		if(SaveManager.loadValueInt("ofs") > 4)
		{
			SaveManager.saveValue("fps", true);
			showEffect();
			return;		
		}
	}

	void showEffect()
	{
		PrizeTag prizeTag = gameObject.GetComponentInChildren<PrizeTag>();
		if(prizeTag != null)
		{
			prizeTag.removeTag();
		}
		ParticleSystem particles = gameObject.GetComponentInChildren<ParticleSystem>();
		if(particles != null)
		{
			particles.Play();
		}

		Lantalin.dispatchEvent(new PEventObject(PEvent.SchoolUnlock));
		Destroy(this);
	}
}
