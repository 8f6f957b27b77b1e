/*
 * Plays every sound and music track in response to game events, after building the audio catalogue
 * from Resources folders on LoadStateAudio. handleEvent plays the audio ID carried by message
 * events directly. It sends every other event first through handleSoundEffectsForEvents and then
 * through handleMusicForEvents. Because of that order, the frenzy cases in the sound handler read
 * isInFrenzy before the music handler changes it. Frenzy, time-stop, prepared-fanfare and
 * pending-score-sound flags persist between events. They steer later cases, such as muting score
 * pitch during frenzy or skipping menu music before a fanfare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
										
public class AudioModule : AbstractModule
{
	/// <summary>
	/// Each name is both a Resources folder and the audio category its clips go into; the same name
	/// with "-optional" appended is the folder for the second, device-dependent loading pass.
	/// </summary>
	private readonly string[] folderNamesToLoad = new string[] { "Avatar", "Ingame", "Menu", "Music", "Music2" };
	
	private AudioItem scoreSound;
	private CustomChainSawAudio chainSawAudio;
	private CustomMinigunAudioLoopper minigunAudio;
	private bool prepareFanfare;
	/// <summary>
	/// Last value from a SetFrenzyBuildup event, multiplied by 4 into the score sound's pitch
	/// shift.
	/// </summary>
	private float currentFrenzyBuildup;
	private bool isInFrenzy;
	/// <summary>
	/// True while a waitForEndOfFrame coroutine is pending, so several AddScore events in one frame
	/// schedule only one score sound.
	/// </summary>
	private bool playScoreSoundOnEndOfFrame;
	/// <summary>
	/// Set between TimerSleepStarted and TimerSleepEnded; EnterFrenzy uses it to keep Music2 paused
	/// during a freeze.
	/// </summary>
	private bool isTimeStopped;
		
	public AudioModule()
	{
		
	}
	public override void Awake()
	{
		base.Awake();
		
		// Looks up in Resources/AudioController.
		UnityEngine.Object audioController = UnityEngine.Object.Instantiate(Resources.Load("AudioController"));
		// Renaming removes the "(Clone)" suffix Unity adds to instantiated objects.
		audioController.name = "AudioController";
		
		isInFrenzy = false;
	}
	
	public void Start()
	{
		// Depends on the AudioController created in Awake, which runs before Start; the item is
		// kept so AddScore can set the pitch of its first sub-item.
		scoreSound = AudioController.Instance._GetAudioItem("ScoreSound");
		// The saved mute flag is applied by dispatching the matching toggle event rather than by
		// setting volume here.
		if(SaveManager.loadValueBool("AudioMute"))
		{
			Lantalin.dispatchEvent(new PEventObject(PEvent.ToggleAudioOff));

		}
		else
		{
			Lantalin.dispatchEvent(new PEventObject(PEvent.ToggleAudioOn));			
		}
	}
	
	public override void handleEvent(PEventObject thisEvent)
	{
		if(thisEvent.m_event == PEvent.LoadStateAudio) 
		{
			loadAndSetupFromListedFolders();
			return;
		}
		
		if(thisEvent.m_event == PEvent.AvatarAnimation) 
		{
			MessagePEventObject e = (MessagePEventObject) thisEvent;
			string audioID = e.m_message; 
			
			// IDs unknown to the controller are ignored instead of being played.
			if (AudioController.IsValidAudioID(audioID)) {
				AudioController.Play(audioID);
			}
		}
		else if(thisEvent.m_event == PEvent.EffectAudio) 
		{
			MessagePEventObject e = (MessagePEventObject) thisEvent;
			string audioID = e.m_message; 
			
			if (AudioController.IsValidAudioID(audioID)) {
				AudioController.Play(audioID);
			}
		}
		else if(thisEvent.m_event == PEvent.SilenceableAudio) 
		{
			MessagePEventObject e = (MessagePEventObject) thisEvent;
			
			string audioID = e.m_message; 
			// During frenzy a "-silent" variant is requested, e.g. "Jump" becomes "Jump-silent";
			// if that ID is not in the catalogue, nothing plays.
			if (isInFrenzy) {
				audioID += "-silent";
			}
			
			if (AudioController.IsValidAudioID(audioID)) {
				AudioController.Play(audioID);
			}
		}
		else {
			handleSoundEffectsForEvents(thisEvent);
			handleMusicForEvents(thisEvent);
		}
	}	
	
	private void handleMusicForEvents(PEventObject thisEvent) 
	{
		switch(thisEvent.m_event)
		{				
			case PEvent.EnterMenu:
				
				// A PrepareFanfare received earlier suppresses the menu music for this one menu
				// entry; the flag is then cleared, and FanfareOver starts the music later.
				if (!prepareFanfare) 
				{
					// Checking the current track avoids restarting MenuMusic when it is already
					// playing.
					if(AudioController.GetCurrentMusic() == null || AudioController.GetCurrentMusic().audioID != "MenuMusic")
					{
						AudioController.PlayMusic("MenuMusic");
					}
				}
				prepareFanfare = false;
				
				break;
			
			
			case PEvent.PrepareFanfare:
				
				prepareFanfare = true;				
				
				break;
		
			case PEvent.EnterShop:
			
			case PEvent.FanfareOver:
			
				if(AudioController.GetCurrentMusic() == null || AudioController.GetCurrentMusic().audioID != "MenuMusic")
				{
					AudioController.PlayMusic("MenuMusic");
				}
				break;
				
			case PEvent.EnterGame:
			
			case PEvent.EnterTutorial:
			
			case PEvent.ExitTutorial:
			
				// Music is silenced and frenzy state is cleared on entering a game or tutorial;
				// GameMusic starts only on the following StartGame or StartTutorial.
				AudioController.StopMusic();
				
				isInFrenzy = false;
				
				break;
			
			case PEvent.StartGame:
			
			case PEvent.StartTutorial:
			
				AudioController.StopMusic();
				AudioController.PlayMusic("GameMusic");
				
				break;
				
			case PEvent.CoinRollStarted:			
				
				if (!AudioController.IsPlaying("CoinRoll")) {
					AudioController.Play("CoinRoll");
				}
				
				break;
				
			case PEvent.CoinRollEnded:				
				
				if (AudioController.IsPlaying("CoinRoll")) {
					AudioController.Stop("CoinRoll");
				}
				
				break;
				
				
			case PEvent.ExitGame:
			
			case PEvent.GameOver:
				// Music paused by a Pause event is unpaused first, then stopped.
				AudioController.UnpauseMusic();
				AudioController.StopMusic();
				
				// Kill all the paused audios when game is over.
				AudioController.DestroyAllPausedInCategory("Ingame");
				
				// The field is not cleared here; Unity's null comparison treats a destroyed
				// component as null, so a later MiniGunStarted adds a fresh looper.
				if (minigunAudio != null) {
					UnityEngine.Object.Destroy(minigunAudio);
				}
				
				isInFrenzy = false;
				
				break;
			
			
			case PEvent.Pause:
				AudioController.PauseMusic();
				break;
				
				
			case PEvent.Resume:
				AudioController.UnpauseMusic();
				break;
				
			case PEvent.EnterFrenzy: 
				isInFrenzy = true; 
				AudioController.Stop("WhirlWind");
				AudioController.Play("WhirlWind");
				// Music is muted by category volume rather than stopped, and ExitFrenzy restores
				// it to 1.
				AudioController.SetCategoryVolume("Music", 0);
				break;
							
				
			case PEvent.ExitFrenzy: 
				isInFrenzy = false; 
				AudioController.Stop("WhirlWind");
				AudioController.SetCategoryVolume("Music", 1);
				break;
				
				
			case PEvent.TimerSleepStarted:
				
				isTimeStopped = true;
				
				AudioController.Stop("PowerupFreeze");
				AudioController.Play("PowerupFreeze");
				// The freeze pauses both music categories; TimerSleepEnded resumes them through
				// UnpauseAll.
				AudioController.PauseCategory("Music");
				AudioController.PauseCategory("Music2");
				break;
				
				
			case PEvent.MiniGunStarted:
				
				if (minigunAudio == null) {
					// One looper component is created on demand and reused by later MiniGunStarted
					// events.
					minigunAudio = gameObject.AddComponent<CustomMinigunAudioLoopper>();
				}
				
				minigunAudio.startShootLoop();
				
				break;
				
			case PEvent.MiniGunEnded:
				
				if (minigunAudio != null) {
					minigunAudio.endShootLoop();
				}
				
				break;
				
			case PEvent.ChainSawStarted:
				
				if (chainSawAudio == null) {
					// The chainsaw sound comes from a prefab instantiated once per
					// ChainSawStarted; ChainSawEnded destroys it and clears the field so the next
					// start creates a new one.
					var chainSwasLoaded = ((GameObject) Resources.Load("CustomAudioChainSaw"));
					var chainSaw = (GameObject) UnityEngine.Object.Instantiate(chainSwasLoaded);
					chainSawAudio = chainSaw.GetComponent<CustomChainSawAudio>();
				}
				
				break;
				
				
			case PEvent.ChainSawEnded:
				
				if (chainSawAudio != null) {
					chainSawAudio.destroy();
					chainSawAudio = null;
				}
				
				if (AudioController.IsPlaying("ChainSawIdle")) {
					AudioController.Stop("ChainSawIdle");
				}
				
				break;
				
				
			case PEvent.ChainHit:
				
				if (chainSawAudio != null) {
					chainSawAudio.setTargetPitch(CustomChainSawAudio.lowPitchValue);
				}

				break;
				
				
			case PEvent.ChainHitEnd:
				
				if (chainSawAudio != null) {
					chainSawAudio.setTargetPitch(CustomChainSawAudio.highPicth);
				}

				break;
				
				
			case PEvent.ChainSawIdle:
				
				if (chainSawAudio != null) {
					chainSawAudio.fadeTo(CustomChainSawAudio.minVolume);
					chainSawAudio.setTargetPitch(CustomChainSawAudio.idlePitch);
				}
				
				// The idle loop is not started while the game is paused, and it is not stacked if
				// it is already playing.
				if (!GameModule.isGamePaused() && !AudioController.IsPlaying("ChainSawIdle")) {
					AudioController.Play("ChainSawIdle");
				}
				
				break;
				
			
			case PEvent.ChainSawSawing:
				
				if (chainSawAudio != null) {
					chainSawAudio.fadeTo(CustomChainSawAudio.maxVolume);
					chainSawAudio.setTargetPitch(CustomChainSawAudio.highPicth);
				}
				
				if (AudioController.IsPlaying("ChainSawIdle")) {
					// While sawing, the idle loop is stopped, here with a 0.2 argument, as the
					// motor sound rises to full volume and high pitch.
					AudioController.Stop("ChainSawIdle", 0.2f);
				}
				
				break;
			
			case PEvent.TimerSleepEnded:
				
				isTimeStopped = false;
				
				AudioController.UnpauseAll();

				break;
		}
	}
	
	private void handleSoundEffectsForEvents(PEventObject thisEvent) 
	{
		switch(thisEvent.m_event)
		{
			case PEvent.ActivatePoweUp:
				AudioController.Play("powerup-pickup");
				break;
		
			case PEvent.PreScreenShotEffects:
				AudioController.Play("CameraShutter");
				break;
			
			case PEvent.ToggleAudioOff:
				bool off = false;
				// Whatever the bool payload holds, the muted flag is saved and global volume goes
				// to 0.
				if(thisEvent is BoolPEventObject)
				{
					BoolPEventObject boolEvent = (BoolPEventObject)thisEvent;
					if(boolEvent != null && boolEvent.m_bool == true)
					{
						off = true;
					}
				}
				
				if(off)
				{
					SaveManager.saveValue("AudioMute", true);
					AudioController.SetGlobalVolume(0);
				}
				else
				{
					SaveManager.saveValue("AudioMute", true);
					AudioController.SetGlobalVolume(0);
				}
				break;
			case PEvent.ToggleAudioOn:
				SaveManager.saveValue("AudioMute", false);
				AudioController.SetGlobalVolume(1);
				break;
			
			
			case PEvent.EnterGame:
				
				playScoreSoundOnEndOfFrame = false;
				
				break;
			
			case PEvent.ExitGame:
				AudioController.stopCategory("Avatar");
				break;
		
				
			case PEvent.CoinsReceived:
			
				// At most two CoinsReceived instances play at once; further events are dropped
				// until one finishes.
				if(AudioController.GetPlayingAudioObjectsCount("CoinsReceived") < 2) 
				{
					AudioController.Play("CoinsReceived");	
				}
				
				break;			
		
				
			case PEvent.SetFrenzyBuildup:
				currentFrenzyBuildup = ((FloatPEventObject)thisEvent).m_float;
				break;
				

			case PEvent.AddScore:
				ScorePEventObject e = (ScorePEventObject)thisEvent;
				int count = e.scoreCount;
				if(count >= 0)
				{
					// No score sound is scheduled during frenzy. Pitch follows the frenzy buildup,
					// e.g. a buildup of 0.25 gives a pitch shift of 1.
					if (!isInFrenzy && scoreSound != null && scoreSound.subItems != null && scoreSound.subItems[0] != null) {
						scoreSound.subItems[0].PitchShift = currentFrenzyBuildup * 4;
						
						// Only the first AddScore in a frame starts the coroutine; the coroutine
						// clears the flag after it plays.
						if (!playScoreSoundOnEndOfFrame) {
							playScoreSoundOnEndOfFrame = true;
							StartCoroutine(waitForEndOfFrame("ScoreSound"));
						}
					}

					if (e.scoreType == ScoreType.EpicCombo) {
						if (!AudioController.IsPlaying("EpicCombo")) {
							AudioController.Play("EpicCombo", 1, 0.1f);
						}
					}
					else if (e.scoreType == ScoreType.MegaCombo) {
						if (!AudioController.IsPlaying("MegaCombo")) {
							AudioController.Play("MegaCombo", 1, 0.1f);
						}
					}
				}
				break;		
			
			case PEvent.EnterTutorial:			
				AudioController.Play("CountdownTutorial");			
				break;
				
				
			case PEvent.TutorialDone:			
				AudioController.Play("Success", 1, 0.5f); 
				break;	
				

			case PEvent.ButtonAppear:
				AudioController.Play("ButtonAppear"); 
				break;
				
			case PEvent.ButtonToggle:
				AudioController.Play("ButtonToggle"); 
				break;
				
			case PEvent.ButtonRelease:
				AudioController.Play("ButtonRelease"); 
				break;
				
			case PEvent.ButtonLocked:
				AudioController.Play("ButtonLocked"); 
				break;

			case PEvent.DiscButtonPress:

				AudioController.stopCategory("Avatar");
				AudioController.Play("ButtonPress");
				break;
				
			case PEvent.DiscButtonReleaseOutside:

				AudioController.stopCategory("Avatar");
				break;
				
				
			case PEvent.DiscButtonRelease:

				AudioController.stopCategory("Avatar");
				AudioController.Play("ButtonRelease");
				break;

			case PEvent.StartCountdown:
			
				AudioController.Play("Countdown");
				break;
				
			case PEvent.TimerTick:
				IntPEventObject tickEvent = (IntPEventObject)thisEvent;
				// Only the last seconds are voiced, e.g. a tick of 3 plays "CountdownGameOver3".
				if (tickEvent.m_int <= 5) {
					AudioController.Play("CountdownGameOver" + tickEvent.m_int.ToString());
				}
				break;
				
			case PEvent.AddTime:
				if (!AudioController.IsPlaying("Watertank")) {
					AudioController.Play("Watertank", 1, 0.1f);
				}
				break;

			case PEvent.DoubleSizeStarted:
				AudioController.Play("PowerupGrowup", 1, 0.1f);
				break;

			case PEvent.DoubleSpeedStarted:
				AudioController.Play("PowerupCoffee", 1, 0.1f);
				break;

			case PEvent.EpicEffect:
				if (!AudioController.IsPlaying("EpicCombo")) {
					AudioController.Play("EpicCombo", 1, 0.1f);
				}
				break;

			case PEvent.StartUpdatingScores:
				AudioController.Play("ScoreCount", 1, 0.5f);
				break;
				
			case PEvent.StopUpdatingScores:
				AudioController.stopCategory("Avatar");
				AudioController.Play("ScoreCountDing"); 
				break;
				
			case PEvent.StopUpdatingCoins:
				AudioController.stopCategory("Avatar");
				if (Lantalin.gameMode != GameMode.Car) {
					AudioController.Play("CoinCountDing"); 
				}
				break;
				
			case PEvent.Fanfare:
				AudioController.stopCategory("Avatar");
				IntPEventObject fanfareEvent = (IntPEventObject)thisEvent;
				// Values 0 to 2 and any value not listed, such as 4, fall to FanfareBasic; 3 plays
				// FanfareRich and 5 plays FanfareHighScore.
				switch (fanfareEvent.m_int)
				{
					default:
					case 0:
					case 1:
					case 2:
						AudioController.Play("FanfareBasic", 1, 0.25f);
						break;
					case 3:
						AudioController.Play("FanfareRich", 1, 0.25f);
						break;
					case 5:
						AudioController.Play("FanfareHighScore", 1, 0.25f); 
						break;
				}
				break;
				
			case PEvent.EnterFrenzy:
				// isInFrenzy is still false here on a fresh entry, because handleMusicForEvents
				// sets it only after this handler returns. A repeated EnterFrenzy is therefore
				// ignored.
				if (isInFrenzy) {
					break;
				}
				// The chainsaw motor and idle loop are silenced so the frenzy sound is not drowned
				// out.
				if (chainSawAudio != null) {
					chainSawAudio.fadeTo(0);
				}
				if (AudioController.IsPlaying("ChainSawIdle")) {
					AudioController.Stop("ChainSawIdle");
				}
				AudioController.Stop("Frenzy");
				AudioController.Play("Frenzy");
				
				// If time is frozen, Music2 is paused again so the frenzy does not bring it back
				// during the freeze.
				if (isTimeStopped) {
					AudioController.PauseCategory("Music2");
				}
				
				break;
				
			case PEvent.ExitFrenzy:
				AudioController.Stop("Frenzy");
				// Frenzy is always stopped, but FrenzyOver plays only if frenzy was active; the
				// music handler clears isInFrenzy afterwards.
				if (!isInFrenzy) {
					break;
				}
				AudioController.Play("FrenzyOver");
				break;
				
			case PEvent.Pause:
				// Together with the music handler's PauseMusic, a pause halts in-game effects,
				// Music2 and the current track; Resume undoes all three.
				AudioController.PauseCategory("Ingame");
				AudioController.PauseCategory("Music2");
				break;
				
			case PEvent.Resume:
				AudioController.stopCategory("Avatar");
				AudioController.UnpauseCategory("Ingame");
				AudioController.UnpauseCategory("Music2");
				break;

			case PEvent.NoCoins:
				AudioController.Play("Attention");
				break;
		}
	}
	
	
	/// <summary>
	/// Two passes share one naming scheme. The first creates a category per folder and adds its
	/// clips. The second adds clips from the matching "-optional" folders to those same categories,
	/// unless the device tier is 1 or lower. LoadStateAudioComplete is dispatched at the end of
	/// either path.
	/// </summary>
	private void loadAndSetupFromListedFolders() 
	{
		string folderName = string.Empty;
		string categoryName = string.Empty;
		UnityEngine.Object[] clipsLoaded = null;
		AudioClip[] clips = null;
		AudioClip clip = null;
		
		for (int i = 0; i < folderNamesToLoad.Length; i++) 
		{
			folderName = folderNamesToLoad[i];
			categoryName = folderName;
			
			// LoadAll returns Object references, so each one is cast to AudioClip before use.
			clipsLoaded = Resources.LoadAll(folderName, typeof(AudioClip));
			clips = new AudioClip[clipsLoaded.Length];
			for (int k = 0; k < clipsLoaded.Length; k++) {
				clips[k] = (AudioClip) clipsLoaded[k];
			}
				
			AudioCategory category = AudioController.NewCategory(categoryName);
			
			for (int j = 0; j < clips.Length; j++) 
			{
				clip = clips[j];
							
				AudioItem item;
				
				string itemName = clip.name;
				bool loop = false;
				// A dash in the second-to-last position marks a numbered variant whose last two
				// characters are dropped, e.g. "Hit-2" and "Hit-3" both register as "Hit".
				if (clip.name[clip.name.Length - 2] == '-') 
				{
					itemName = clip.name.Remove(clip.name.Length - 2, 2);
				}
				
				// A "-loop" suffix is stripped and marks the item as looping, e.g. "Engine-loop"
				// registers as looping "Engine".
				if(clip.name.EndsWith("-loop"))
				{
					itemName = clip.name.Remove(clip.name.Length - 5, 5);
					loop = true;
				}

				// Adds the sound to the category, and lets us tweak the settings:
				item = AudioController.AddToCategory(category, clip, itemName);
				// Every item in the Music category loops, whatever its file name.
				if (categoryName == "Music" || loop) {
					item.Loop = true;
				}
			}
		}
		
		// This part is done for non-mandatory audio files. If TheDevice is slow, we don't load the additional ones. 
		if (TheDevice.performanceTier <= 1) {
			Lantalin.dispatchEvent(new PEventObject(PEvent.LoadStateAudioComplete));
			return;
		}
		
		for (int i = 0; i < folderNamesToLoad.Length; i++) 
		{
			folderName = folderNamesToLoad[i];
			categoryName = folderName;
			folderName += "-optional";
			
			clipsLoaded = Resources.LoadAll(folderName, typeof(AudioClip));
			clips = new AudioClip[clipsLoaded.Length];
			for (int k = 0; k < clipsLoaded.Length; k++) {
				clips[k] = (AudioClip) clipsLoaded[k];
			}
			
			// The category is fetched rather than created, so optional clips join the items loaded
			// in the first pass.
			AudioCategory category = AudioController.GetCategory(categoryName);
			for (int j = 0; j < clips.Length; j++) 
			{
				clip = clips[j];			
					
				AudioItem item;
				
				string itemName = clip.name;
				bool loop = false;
				if (clip.name[clip.name.Length - 2] == '-') 
				{
					itemName = clip.name.Remove(clip.name.Length - 2, 2);
				}
				
				if(clip.name.EndsWith("-loop"))
				{
					itemName = clip.name.Remove(clip.name.Length - 5, 5);
					loop = true;
				}

				// Adds the sound to the category, and lets us tweak the settings:
				item = AudioController.AddToCategory(category, clip, itemName);
				if (categoryName == "Music" || loop) {
					item.Loop = true;
				}
				
				
			}
		}
		
		
		Lantalin.dispatchEvent(new PEventObject(PEvent.LoadStateAudioComplete));
	}
	
	
	/// <summary>
	/// Waiting for the end of the frame lets every AddScore in the frame set the pitch first; the
	/// sound then plays once and the flag is released for the next frame.
	/// </summary>
	private IEnumerator waitForEndOfFrame(string scoresound) 
	{
		yield return new WaitForEndOfFrame();
		AudioController.Play(scoresound);
		playScoreSoundOnEndOfFrame = false;
	}
}
