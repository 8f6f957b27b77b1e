/*
 * Keeps a static cache of textures loaded from disk files, keyed by file name without its last
 * four characters, and serves them by player id with a default fallback. Loads run one at a time
 * on a hidden singleton component. Paths added in the meantime wait in a queue that onComplete
 * drains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamecenterImageGallery : MonoBehaviour
{
	static Dictionary<string, Texture2D> images = null;
	static GamecenterImageGallery instance;
	static char[] divider;

	static Queue<string> proseccQueue;
	static bool proseccing = false;

	static Texture2D defaultTexture;

	public static void addImage(string _path)
	{
		// Also true once the host object is destroyed. Init then starts a fresh cache and queue.
		if(instance == null)
		{
			Init();
		}

		if(proseccing)
		{
			proseccQueue.Enqueue(_path);
		}
		else
		{
			proseccing = true;
			instance.StartCoroutine(instance.loadImage(_path));
		}
	}

	public static void ClearImageData(string path)
	{
	}

	IEnumerator loadImage(string _path)
	{
		string[] exploded = _path.Split(divider);
		string id = exploded[exploded.Length -1];

		if(id != null)
		{
			WWW ww = new WWW("file://" + _path);
			yield return ww;
			Texture2D texture = ww.texture;
			id = id.Remove(id.Length - 4, 4);	// drop off png
			if(texture != null && !images.ContainsKey(id))
			{
				images.Add(id, texture);
			}

		}
		onComplete();
	}

	public static void setDefaultTexture(Texture2D _texture)
	{
		defaultTexture = _texture;
	}

	/// <summary>
	/// Colons are stripped from the id. Before any load, or for an unknown id, the default texture
	/// is returned, which is null until setDefaultTexture runs.
	/// </summary>
	public static Texture2D getTexture(string playerId)
	{
		playerId = playerId.Replace(":", string.Empty);
		if(images == null || !images.ContainsKey(playerId))
		{
			return defaultTexture;
		}
		return images[playerId];
	}

	void onComplete()
	{
		if(proseccQueue.Count < 1)
		{
			proseccing = false;
		}
		else
		{
			StartCoroutine(loadImage(proseccQueue.Dequeue()));
		}
	}

	static void Init()
	{
		divider = new char[1];
		divider[0] = '/';
		GameObject host  = new GameObject("GCimageGallery");
		instance = host.AddComponent<GamecenterImageGallery>();
		images = new Dictionary<string, Texture2D>();
		proseccQueue = new Queue<string>();
		// A load cut off with the old host object will never complete, so none is in progress.
		proseccing = false;
	}
}
