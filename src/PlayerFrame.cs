/*
 * Gives this object the frame texture for a rank, taken from a shared, prefetched list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFrame : MonoBehaviour 
{
	#region textures
	public void SetTexure(int rank)
	{
		gameObject.setTexture(getTexture(rank));
	}

	static List<Texture2D> prefetched = new List<Texture2D>();

	public static Texture2D getTexture(int rank)
	{
		// Rank 1 maps to the first texture loaded, so ranks start at 1 and follow the prefetch
		// order. PrefetchTextures must run first.
		return prefetched[rank - 1];
	}

	public static void PrefetchTextures()
	{
		PreFetchTexture("frame_gold");
		PreFetchTexture("frame_silver");
		PreFetchTexture("frame_bronze");
	}

	static int PreFetchTexture(string _textureName)
	{
		Texture2D _texture = Resources.Load(_textureName) as Texture2D;
		if(_texture == null)
		{
			Debug.LogError("could not found texture");
			return -1;
		}
		prefetched.Add(_texture);
		return prefetched.Count - 1;
	}
	#endregion
}
