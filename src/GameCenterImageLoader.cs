/*
 * Assigns player pictures to materials. On first use, shared static state indexes every png in
 * persistent storage by file name. loadMaterial then shows a placeholder texture and loads the
 * indexed file into it by coroutine. The index and the placeholder textures are shared by all
 * instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameCenterImageLoader : MonoBehaviour 
{
	static Texture2D _defaultTex = null;
	static Texture2D _localTex = null;

	static Dictionary<string, string> imagePaths = null;
	static char[] divider;
	static bool isLoaded = false;

	IEnumerator load(string path, Material mat)
	{
		WWW www = new WWW(path);
		StartCoroutine(log(www));

		Texture2D tex = new Texture2D(1,1);
		
		while (!www.isDone)
		{
			yield return www;
			www.LoadImageIntoTexture(tex);
			mat.mainTexture = tex;
		}
	}

	IEnumerator log(WWW ww)
	{
		while (!ww.isDone) 
		{
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void Abort()
	{
		StopAllCoroutines();
	}

	public void loadToObjectsMaterial(string id)
	{
		loadMaterial(renderer.material, id);
	}

	/// <summary>
	/// A null id gets the local texture and no load. Any other id gets the default texture,
	/// replaced only if an indexed file matches. Earlier loads on this component are stopped first,
	/// so they cannot overwrite the new one.
	/// </summary>
	public Material loadMaterial(Material m, string id)
	{
		initCheck();
		StopAllCoroutines();
		Material mat = m;

		if(id == null)
		{
			mat.mainTexture = _localTex;
			return mat;
		}
		else
		{
			mat.mainTexture = _defaultTex;
			string url = getPathFotPlayer(id);
			if(url != null)
			{
				StartCoroutine(load(url, mat));
			}
			return mat;
		}
	}

	static string getPathFotPlayer(string id)
	{
		// Colons are removed, so the id "G:123" looks up the key "G123".
		id = id.Replace(":", string.Empty);
		if(imagePaths.ContainsKey(id))
		{
			return imagePaths[id];
		}
		return null;
	}

	public static void Init()
	{
		if(!isLoaded)
		{
			isLoaded = true;
			imagePaths = new Dictionary<string, string>();
			divider = new char[1];
			divider[0] = '/';
			_defaultTex = (Texture2D)Resources.Load("default_avatar");
			_localTex = (Texture2D)Resources.Load("defaultProfileImage1");
			loadImagesFromDisk();
		}
	}

	static void initCheck()
	{
		if(!isLoaded)
		{
			Init();
		}
	}

	public static void loadImagesFromDisk()
	{
		// Every png file in persistent storage is indexed; the files stay for later loads.
		string[] path = System.IO.Directory.GetFiles(Application.persistentDataPath);
		path = System.IO.Directory.GetFiles (Application.persistentDataPath);

		foreach(string file in path)
		{
			if(file.EndsWith(".png"))
			{
				addImagePath(file);
			}
		}
	}

	public static void clearImagesFromDisk()
	{
		string[] path = System.IO.Directory.GetFiles(Application.persistentDataPath);
		path = System.IO.Directory.GetFiles(Application.persistentDataPath);
		
		foreach(string file in path)
		{
			if(file.EndsWith(".png"))
			{
				System.IO.File.Delete(file);
			}
		}
	}

	public static void addImagePath(string _path)
	{
		initCheck();

		string[] exploded = _path.Split(divider);
		string id = exploded[exploded.Length -1];
		id = id.Remove(id.Length - 4, 4);	// drop off png
		if(id == null || imagePaths.ContainsKey(id))
		{
			return;
		}
		imagePaths.Add(id, "file://" + _path);
	}
}
