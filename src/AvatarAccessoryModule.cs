/*
 * Dresses the avatar's head in accessory prefabs according to menu, tutorial and fanfare events.
 * Each category maps to at most one live instance. Hats and glasses are parented to the head bone
 * and moustaches to the upper jaw bone, both found in Start. The saved accessory name decides
 * which hat is restored after the avatar's gear has been cleared.
 */
using System;
using System.Collections.Generic;	
using UnityEngine;
										
public class AvatarAccessoryModule : AbstractModule
{				
	private bool keepBuzzGearOn;

	/// <summary>
	/// At most one instance per category; setAccessory and removeAccessory keep this map and the
	/// scene objects in step.
	/// </summary>
	private Dictionary<AccessoryCategory, GameObject> accessoryObjects = new Dictionary<AccessoryCategory, GameObject>();

	private Transform headTransform;
	private Transform jawTransform;
	
	public AvatarAccessoryModule()
	{
		
	}
	public override void Awake()
	{
		base.Awake();
	}
	public void Start()
	{
		// Bones are found by path in Start, so no accessory can be parented correctly before Start
		// has run.
		headTransform = GameObject.Find("Avatar/Armature/Bust/Head").transform;
		jawTransform = GameObject.Find("Avatar/Armature/Bust/Head/Upperjaw").transform;
	}
	
	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		
			case PEvent.EnterMenu:

				// Unless keepBuzzGearOn is set, the menu resets the look to the saved hat plus
				// default shades.
				if (!keepBuzzGearOn) {
					removeAllAccessories();
					restoreHeadAccessory();
					setAccessory(AccessoryCategory.Glasses, "Defaultshades");
				}

				break;
			
			case PEvent.ExitMenu:
				removeAllAccessories();
				setAccessory(AccessoryCategory.Glasses, "Defaultshades");
				restoreHeadAccessory();
				break;

			case PEvent.ExitGame:

				break;


			case PEvent.EnterTutorial:

				setAccessory(AccessoryCategory.Glasses, "Geekglasses");

				break;

			case PEvent.ExitTutorial:

				removeAllAccessories();
				setAccessory(AccessoryCategory.Glasses, "Defaultshades");

				break;

			case PEvent.GameOver:

				keepBuzzGearOn = false;

				break;

			case PEvent.Fanfare:
				IntPEventObject e = (IntPEventObject)thisEvent;
				switch (e.m_int)
				{
					case 0:
						break;
					// Case 3 adds a monocle and moustache and adds a top hat only when no hat is
					// worn; case 5 adds a party hat only when hatless, plus glasses; 0 and other
					// values leave the look unchanged.
					case 3: //rich
						setAccessory(AccessoryCategory.Glasses, "Monocle");
						if (getCurrentAccessory(AccessoryCategory.Hat) == null) {
							setAccessory(AccessoryCategory.Hat, "Tophat");
						}
						setAccessory(AccessoryCategory.Moustache, "Gentlemanstache");

						break;
					case 5:
						if (getCurrentAccessory(AccessoryCategory.Hat) == null) {
							setAccessory(AccessoryCategory.Hat, "Partyhat");	
						}
						setAccessory(AccessoryCategory.Glasses, "Kanyeglasses");
						break;
				}
				break;
				
			case PEvent.AcessorySelected: 
			
				string accessoryName = SaveManager.loadValueString("AcessoryName");
				
				// The current hat is removed first, so an empty saved name leaves the head bare.
				removeAccessory(AccessoryCategory.Hat);
				
				if (accessoryName == null || accessoryName == string.Empty) {
					return;
				}
				setAccessory(AccessoryCategory.Hat, SaveManager.loadValueString("AcessoryName"));
				break;
				
				
		}
	}
	
	/// <summary>
	/// Replaces the hat with the one named in the save data, or leaves no hat when that name is
	/// null or empty.
	/// </summary>
	private void restoreHeadAccessory() {
		
		string accessoryName = SaveManager.loadValueString("AcessoryName");
				
		removeAccessory(AccessoryCategory.Hat);
		
		if (accessoryName == null || accessoryName == string.Empty) {
			return;
		}
		setAccessory(AccessoryCategory.Hat, SaveManager.loadValueString("AcessoryName"));
	}
	
	
	private GameObject setAccessory(AccessoryCategory _accessoryCategory, string _prefabName)
    {
        // The new prefab is instantiated before the old accessory is removed, so a failed
        // instantiation keeps the current one and returns null.
        GameObject prefabInstance = T3D.instantiate(_prefabName);
		if (prefabInstance == null) {
			Debug.LogWarning("Can't instantiate prefab \"" + _prefabName + "\"");
			return null;		
		}
		
		// Assigning a parent keeps world position and changes local values, so the prefab's own
		// local scale, position and rotation are saved here and reapplied after parenting.
		Vector3 tempScale = prefabInstance.transform.localScale;
		Vector3 tempPos = prefabInstance.transform.localPosition;
		Quaternion tempRot = prefabInstance.transform.localRotation;
		
		// Clearing the category first prevents Dictionary.Add from throwing on a duplicate key.
		removeAccessory(_accessoryCategory);
		
		accessoryObjects.Add(_accessoryCategory, prefabInstance);
		
		switch (_accessoryCategory) 
		{
			case AccessoryCategory.Hat:
				prefabInstance.transform.parent = headTransform;
				break;
			case AccessoryCategory.Glasses:
				prefabInstance.transform.parent = headTransform;
				break;
			case AccessoryCategory.Moustache:
				prefabInstance.transform.parent = jawTransform;
				break;
		}	

		prefabInstance.transform.localScale = tempScale;		
		prefabInstance.transform.localPosition = tempPos;		
		prefabInstance.transform.localRotation = tempRot;		
	
		
		return prefabInstance;
    }
	
	private bool isCategoryFree(AccessoryCategory _accessoryCategory) {
		GameObject isItThere;
		accessoryObjects.TryGetValue(_accessoryCategory, out isItThere);
		if (isItThere == null) {
			return true;
		}
		return false;
	}
	
	private GameObject getCurrentAccessory(AccessoryCategory _accessoryCategory) {
		GameObject currentAccessory = null;
		accessoryObjects.TryGetValue(_accessoryCategory, out currentAccessory);
		return currentAccessory;
	}
	
	/// <summary>
	/// Finds the category whose instance has this name; the last match wins, and no match leaves
	/// None, which removeAccessory ignores.
	/// </summary>
	private void removeAccessory(string _prefabName) {
		AccessoryCategory accessoryCategory = AccessoryCategory.None;
		
		foreach(KeyValuePair<AccessoryCategory, GameObject> entry in accessoryObjects) 
		{
        	if (entry.Value.name == _prefabName) {
				accessoryCategory = entry.Key;
			}
        }
		removeAccessory(accessoryCategory);		
	}
	
	private void removeAccessory(AccessoryCategory _accessoryCategory) {
		if(_accessoryCategory == AccessoryCategory.None)
			return;			
		
		GameObject accessoryInCategory;
		accessoryObjects.TryGetValue(_accessoryCategory, out accessoryInCategory);
		
		if(accessoryInCategory != null)
		{
			UnityEngine.Object.Destroy(accessoryInCategory);
		}
		
		// The key is removed even when its object was already gone, so the category reads as free
		// afterwards.
		accessoryObjects.Remove(_accessoryCategory);		
	}
	
	private void removeAllAccessories() {
		removeAccessory(AccessoryCategory.Hat);
		removeAccessory(AccessoryCategory.Moustache);		
		removeAccessory(AccessoryCategory.Glasses);		
	}
}
