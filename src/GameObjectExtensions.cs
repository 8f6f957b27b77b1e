using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// prefetched is static, so loaded textures stay referenced for the life of the app. Nothing
/// removes entries, so returned indexes stay valid.
/// </summary>
public static class GameObjectExtensions 
{
	//returns index in which prefetch texture was stored in
	static List<Texture2D> prefetched = new List<Texture2D>();
	
	/**
	 * set a material to a gameobject by its path
	 * loads a material from resources by the materialName
	 * then calls setMaterial.
	 * when loading the object prior to hand by preload a speed boost can be achieved
	 */ 
	public static void setMaterial(this GameObject _object, string materialName)
	{
		// The as cast yields null for a missing asset or one of another type; the overload then
		// logs and returns.
		Material tmpMaterial = Resources.Load(materialName) as Material;
		setMaterial(_object, tmpMaterial);
	}
	
	/**
	 * sets the material of a gameobject to the material
	 */
	public static void setMaterial(this GameObject _object, Material _material)
	{
		Renderer renderer = _object.renderer;
		if(renderer == null || _material == null)
		{ 
			Debug.LogError("material is null or gameobject has no renderer");
			return;
		}
		
		renderer.material = _material;
	}
	
	//set a texture to be fetched in memory
	public static int PreFetchTexture(this GameObject _object, string _textureName)
	{
		Texture2D texture = Resources.Load(_textureName) as Texture2D;
		if(texture == null)
		{
			Debug.LogError("could not found texture"); 
			return -1;
		}
		
		prefetched.Add(texture);
		// Returns -1 when loading fails. Prefetching the same name twice stores it twice under two
		// indexes.
		return prefetched.Count - 1;
	}
	
	public static void setPrefetchedTexture(this GameObject _object, int _index)
	{
		if(_index >= 0 && _index < prefetched.Count)
		{
			setTexture(_object, prefetched[_index]);
		}
		else Debug.LogError("invealid index");
	}
	
	/**
	 * sets a texture to a gameobjects renderer material
	 * if texture is loaded with preloadTexture before calling this method major performance boost can be achieved
	 */
	public static void setTexture(this GameObject _object, Texture2D _texture)
	{
		Renderer renderer = _object.renderer;
		if(renderer == null || _texture == null)
		{ 
			Debug.LogError("texture is null or gameobject has no renderer");
			return;
		}
		
		// Reading renderer.material gives this object its own material instance, so other objects
		// sharing the material keep their texture.
		renderer.material.SetTexture("_MainTex", _texture);
	}
	
	public static void setTexture(this GameObject _object, string _texture)
	{
		Texture2D tmpTexture = null;
		
		// The loop has no break, so with duplicate names the last match wins. With no match it
		// falls back to Resources.Load.
		foreach (var item in prefetched)
		{
			if(item.name == _texture)
			{
				tmpTexture = item;
			}
		
		}
		if(tmpTexture == null)
		{
			tmpTexture = Resources.Load(_texture) as Texture2D;
		}
		setTexture(_object, tmpTexture);	
	}
}
