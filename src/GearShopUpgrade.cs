/*
 * A levelled upgrade whose price per step comes from costOfLevelUp, where index 0 is the starting
 * level and the last index is the cap. Start derives the cap and loads the saved level under
 * itemName. Below the cap, it shows the next price and adds a button that sends
 * UpgradeButtonPressed with the index given by setButtonIndex, so setButtonIndex has to be called
 * before Start. Buy advances one level, saves it, refreshes both labels and removes the price and
 * button at the cap.
 */
using System;
using UnityEngine;

[Serializable]
public class GearShopUpgrade : MonoBehaviour
{
	public string playerPresentableName;
	public string itemName;
	[SerializeField]
	public int[] costOfLevelUp;


	private int myIndex;
	private int currentLevel;
	private int maxLevel;
	private T3DEventActionButton myButton;
	private T2DString priceTag;
	private T2DString levelTag;
	private Vector3 m_position;
	private Vector3 m_T2dPosition;

	public void setButtonIndex(int _index)
	{
		myIndex = _index;
	}

	private void Start()
	{
		maxLevel = costOfLevelUp.Length-1;
		setPosition3D(transform.position);


		if (this.itemName == null || this.itemName == string.Empty) {
			this.itemName = gameObject.name;
			this.itemName = this.itemName.Replace ("(Clone)", string.Empty);
		}

		currentLevel = SaveManager.loadValueInt (itemName);
		
		if(currentLevel < maxLevel)
		{
			showPrice();
			myButton = gameObject.AddComponent<T3DEventActionButton>();
			myButton.setEvent(new IntPEventObject(PEvent.UpgradeButtonPressed,myIndex));
		}
		
		showLevel();

	}
	
	public void setPosition3D(Vector3 _position)
	{
		m_position = _position;
		m_T2dPosition = Lantalin.ConvertT3DtoT2DPoint(m_position);
	}
	
	private void showPrice()
	{
	
		T2D.safeDestroy(ref priceTag);
		if(currentLevel < maxLevel)
		{
			priceTag = T2D.createString<T2DString>("$"+ getNextLevelPrice().ToString(),m_T2dPosition + new Vector3(0f,-95f,0), .27f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
			
			priceTag.tweenIn();
		}
	}
	
	private void showLevel()
	{
		
		T2D.safeDestroy(ref levelTag);
		
		// Shown 1-based: with four costs, level 2 reads "LEVEL 3/4".
		string txt = "LEVEL "+ (currentLevel+1) +"/" + (maxLevel+1);
		levelTag = T2D.createString<T2DString>(txt,m_T2dPosition + new Vector3(0,-75f,0),.3f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		levelTag.tweenIn();
		
	}
	public int getNextLevelPrice()
	{
		// Costs are indexed by the level being bought, so from level 0 the price is
		// costOfLevelUp[1] and costOfLevelUp[0] is never charged.
		return costOfLevelUp[currentLevel+1];
	}

	public void Buy()
	{
	
		if(currentLevel==maxLevel)
		{


			return;
		
		}

		currentLevel++;

		if(currentLevel==maxLevel)
		{
			T2D.safeDestroy(ref priceTag);
			
			if(myButton!=null)
			{
				Destroy(myButton);
			}
		
		}
		SaveManager.saveValue(itemName,currentLevel);
		showLevel();
		showPrice();

		iTween.PunchScale(gameObject,new Vector3(1.2f,1.2f,1.2f),.7f);
	
		ParticleSystem p = GetComponentInChildren<ParticleSystem> ();
		p.Play ();
	}

	private void OnDestroy()
	{
		T2D.safeDestroy(ref priceTag);
		T2D.safeDestroy(ref levelTag);
		if(myButton!=null)
		{
			Destroy(myButton);
		}		
	}

}
