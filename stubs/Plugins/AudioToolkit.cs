// Stand-in for the ClockStone Audio Toolkit (AudioController, AudioCategory, AudioItem, AudioSubItem,
// AudioObject), with the project's additions stopCategory and DestroyAllPausedInCategory. It keeps the
// audio state the game asks about and plays no sound: the categories, the items, the
// global volume, what plays (music separately) and what is paused. A played item that does not loop stops
// after its clip's length; music and Loop items play until stopped. Time runs unscaled, as audio does.
// AudioModule instantiates the controller from the Resources prefab "AudioController".
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private static AudioController instance;

	private Dictionary<string, AudioCategory> categories;
	private Dictionary<string, AudioItem> items;
	// Every audio object that plays, waits for its delay or is paused, music included.
	private List<AudioObject> audioObjects;
	private AudioObject music;
	private float globalVolume;

	static AudioController()
	{
		Engine.onReset += () => instance = null;
	}

	public static AudioController Instance
	{
		get { return instance; }
	}

	private void Awake()
	{
		instance = this;
		categories = new Dictionary<string, AudioCategory>();
		items = new Dictionary<string, AudioItem>();
		audioObjects = new List<AudioObject>();
		music = null;
		globalVolume = 1f;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Update()
	{
		float unscaledDelta = Time.unscaledDeltaTime;
		foreach (AudioObject audioObject in audioObjects.ToArray())
		{
			if (!audioObject.paused && !audioObject.loop)
			{
				audioObject.remainingTime -= unscaledDelta;
				if (audioObject.remainingTime <= 0f)
				{
					remove(audioObject);
				}
			}
		}
	}

	// ---- categories and items ----

	public static AudioCategory NewCategory(string categoryName)
	{
		if (instance == null) return null;
		AudioCategory category;
		if (!instance.categories.TryGetValue(categoryName, out category))
		{
			category = new AudioCategory(categoryName);
			instance.categories.Add(categoryName, category);
		}
		return category;
	}

	public static AudioCategory GetCategory(string categoryName)
	{
		if (instance == null) return null;
		AudioCategory category;
		instance.categories.TryGetValue(categoryName, out category);
		return category;
	}

	/// <summary>
	/// Adds the clip to the item of that ID, which is made in the category when it does not exist yet; a
	/// second clip under the same ID becomes another sub-item (a variant) of that item.
	/// </summary>
	public static AudioItem AddToCategory(AudioCategory category, AudioClip audioClip, string audioID)
	{
		if (instance == null || category == null) return null;
		AudioItem item;
		if (!instance.items.TryGetValue(audioID, out item))
		{
			item = new AudioItem(audioID, category);
			instance.items.Add(audioID, item);
		}
		item.addSubItem(new AudioSubItem(audioClip));
		return item;
	}

	public AudioItem _GetAudioItem(string audioID)
	{
		AudioItem item;
		items.TryGetValue(audioID, out item);
		return item;
	}

	public static bool IsValidAudioID(string audioID)
	{
		return instance != null && instance.items.ContainsKey(audioID);
	}

	// ---- volumes ----

	public static void SetGlobalVolume(float volume)
	{
		if (instance == null) return;
		instance.globalVolume = volume;
	}

	public static float GetGlobalVolume()
	{
		return instance != null ? instance.globalVolume : 1f;
	}

	// No sound plays, so a category's volume changes nothing.
	public static void SetCategoryVolume(string categoryName, float volume)
	{
	}

	// ---- playing ----

	/// <summary>
	/// Plays the item after the delay (seconds); null when there is no item of that ID.
	/// </summary>
	public static AudioObject Play(string audioID, float volume = 1f, float delay = 0f)
	{
		if (instance == null) return null;
		return instance.play(audioID, volume, delay, false);
	}

	public static AudioObject PlayMusic(string audioID)
	{
		if (instance == null) return null;
		StopMusic();
		instance.music = instance.play(audioID, 1f, 0f, true);
		return instance.music;
	}

	public static AudioObject GetCurrentMusic()
	{
		return instance != null ? instance.music : null;
	}

	public static bool IsPlaying(string audioID)
	{
		return GetPlayingAudioObjectsCount(audioID) > 0;
	}

	/// <summary>
	/// The objects of that ID that play now (a delayed one counts; a paused one does not).
	/// </summary>
	public static int GetPlayingAudioObjectsCount(string audioID)
	{
		if (instance == null) return 0;
		int count = 0;
		foreach (AudioObject audioObject in instance.audioObjects)
		{
			if (audioObject.audioID == audioID && !audioObject.paused)
			{
				count++;
			}
		}
		return count;
	}

	// ---- stopping ----

	public static void Stop(string audioID)
	{
		Stop(audioID, 0f);
	}

	/// <summary>
	/// Stops every object of that ID; with a fade-out they play on for that many seconds.
	/// </summary>
	public static void Stop(string audioID, float fadeOut)
	{
		if (instance == null) return;
		foreach (AudioObject audioObject in instance.audioObjects.ToArray())
		{
			if (audioObject.audioID != audioID) continue;
			if (fadeOut > 0f && !audioObject.paused)
			{
				audioObject.loop = false;
				audioObject.remainingTime = System.Math.Min(audioObject.remainingTime, fadeOut);
			}
			else
			{
				instance.remove(audioObject);
			}
		}
	}

	public static void StopMusic()
	{
		if (instance == null || instance.music == null) return;
		instance.remove(instance.music);
	}

	/// <summary>
	/// Stops every object of the category, paused ones too.
	/// </summary>
	public static void stopCategory(string categoryName)
	{
		if (instance == null) return;
		foreach (AudioObject audioObject in instance.audioObjects.ToArray())
		{
			if (audioObject.item.category.name == categoryName)
			{
				instance.remove(audioObject);
			}
		}
	}

	public static void DestroyAllPausedInCategory(string categoryName)
	{
		if (instance == null) return;
		foreach (AudioObject audioObject in instance.audioObjects.ToArray())
		{
			if (audioObject.paused && audioObject.item.category.name == categoryName)
			{
				instance.remove(audioObject);
			}
		}
	}

	// ---- pausing ----

	public static void PauseMusic()
	{
		if (instance == null || instance.music == null) return;
		instance.music.paused = true;
	}

	public static void UnpauseMusic()
	{
		if (instance == null || instance.music == null) return;
		instance.music.paused = false;
	}

	public static void PauseCategory(string categoryName)
	{
		setPausedInCategory(categoryName, true);
	}

	public static void UnpauseCategory(string categoryName)
	{
		setPausedInCategory(categoryName, false);
	}

	public static void UnpauseAll()
	{
		if (instance == null) return;
		foreach (AudioObject audioObject in instance.audioObjects)
		{
			audioObject.paused = false;
		}
	}

	private static void setPausedInCategory(string categoryName, bool paused)
	{
		if (instance == null) return;
		foreach (AudioObject audioObject in instance.audioObjects)
		{
			if (audioObject.item.category.name == categoryName)
			{
				audioObject.paused = paused;
			}
		}
	}

	// ---- audio objects ----

	private AudioObject play(string audioID, float volume, float delay, bool isMusic)
	{
		AudioItem item;
		if (!items.TryGetValue(audioID, out item))
		{
			return null;
		}

		AudioSubItem subItem = item.nextSubItem();
		AudioObject audioObject = gameObject.AddComponent<AudioObject>();
		audioObject.item = item;
		audioObject.loop = isMusic || item.Loop;
		audioObject.remainingTime = delay + AudioSubItem.lengthOf(subItem);
		audioObjects.Add(audioObject);
		return audioObject;
	}

	private void remove(AudioObject audioObject)
	{
		audioObjects.Remove(audioObject);
		if (music == audioObject)
		{
			music = null;
		}
		Destroy(audioObject);
	}
}

public class AudioCategory
{
	internal readonly string name;

	internal AudioCategory(string name)
	{
		this.name = name;
	}
}

public class AudioItem
{
	public bool Loop;
	public AudioSubItem[] subItems = new AudioSubItem[0];

	internal readonly string name;
	internal readonly AudioCategory category;
	// The variants are played in turn.
	private int nextIndex;

	internal AudioItem(string name, AudioCategory category)
	{
		this.name = name;
		this.category = category;
	}

	internal void addSubItem(AudioSubItem subItem)
	{
		AudioSubItem[] grown = new AudioSubItem[subItems.Length + 1];
		subItems.CopyTo(grown, 0);
		grown[subItems.Length] = subItem;
		subItems = grown;
	}

	internal AudioSubItem nextSubItem()
	{
		if (subItems.Length == 0) return null;
		AudioSubItem subItem = subItems[nextIndex % subItems.Length];
		nextIndex++;
		return subItem;
	}
}

public class AudioSubItem
{
	public float PitchShift;

	internal readonly AudioClip clip;

	internal AudioSubItem(AudioClip clip)
	{
		this.clip = clip;
	}

	// The placeholder clip's length, in seconds.
	internal static float lengthOf(AudioSubItem subItem)
	{
		return subItem != null && subItem.clip != null ? subItem.clip.length : 0f;
	}
}

public class AudioObject : MonoBehaviour
{
	internal AudioItem item;
	internal bool loop;
	internal bool paused;
	// Seconds left until a non-looping object ends (its delay included).
	internal float remainingTime;

	public string audioID
	{
		get { return item != null ? item.name : null; }
	}
}
