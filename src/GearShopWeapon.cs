/*
 * Shows a weapon as a 3D model in the gear shop, black until owned and white after, with a gold
 * price label below it while locked. Awake always takes itemName from the object name minus
 * "(Clone)", and that name serves as the save key. A stored value above 0 means owned, and above 1
 * means the weapon carries an activation price. Start adds a button that sends
 * WeaponSelectButtonPressed carrying this component, and Buy, Select and Deselect are left to
 * outside callers.
 */
using System;
using UnityEngine;

[Serializable]
public class GearShopWeapon : MonoBehaviour
{
	public string playerPresentableName;
	[HideInInspector]
	public string itemName;
	[SerializeField]
	public int  prize;
	[SerializeField]
	private int activatePrize;
	[SerializeField]
	public int myIndex;
	private Renderer m_renderer;
	private Material m_material;
	
	private T2DString prizeTag;
	private T3DEventActionButton myButton;
	[SerializeField]
	private GameObject visualObject;
	private SelectionEffect effectObject;
	private Color lockedColor = Color.black;
	private Color unlockedColor = Color.white;

	private Vector3 defaultScale=Vector3.zero;

	private float yoffset = -.15f;

	private void Awake()
	{
		effectObject = GetComponentInChildren<SelectionEffect>();
		m_renderer = visualObject.GetComponentInChildren<Renderer>();
		m_material = m_renderer.material;
		m_material.color = this.lockedColor;
		this.itemName = gameObject.name;
		this.itemName = this.itemName.Replace ("(Clone)", string.Empty);



		effectObject.endSelected ();


	}
	
	private void Start()
	{
		myButton = gameObject.AddComponent<T3DEventActionButton> ();
		myButton.setEvent (new WeaponPEventObject (PEvent.WeaponSelectButtonPressed, this));



		if(this.isBought())
		{
			m_material.color = unlockedColor;
						
		}else{
		
			createPrizeTag(null,true);
		
		}
	}

	public void setScale(Vector3 _scale)
	{
		defaultScale = _scale;
		transform.localScale = _scale;
	
	}

	private void createPrizeTag(string _text=null,bool _ignoreAnimateIn=false)
	{
		if(_text==null)
		{
			string txt =prize.ToString();
			// Prices over four digits drop their last three digits for a K: 25000 shows "25K",
			// 150000 shows "150K".
			if(txt.Length>4)
			{
				txt = txt.Substring(0,txt.Length-3);
				txt += "K";			
			}

			_text =txt;
		}

		T2D.safeDestroy(ref prizeTag);

		if(_ignoreAnimateIn==true)
		{
			// The label offset is scaled by GearShopModule.relativeScaleFactorTM, so it follows
			// the shop's scale rather than a fixed -0.15.
			Vector3 p = Lantalin.ConvertT3DtoT2DPoint(transform.position+new Vector3(0,yoffset*GearShopModule.relativeScaleFactorTM,0f));
			prizeTag = T2D.createString<T2DString>(_text,p,.27f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
			
		}else{
			
			StartCoroutine(tweenInText(_text));
		}
	}

	
	 System.Collections.IEnumerator tweenInText(string _text)
	{
		yield return new WaitForSeconds(1f);
		createAndTweentextIn(_text);
	}
	
	private void createAndTweentextIn(string _text)
	{
		T2D.safeDestroy(ref prizeTag);
		Vector3 p = Lantalin.ConvertT3DtoT2DPoint(transform.position + new Vector3(0,yoffset*GearShopModule.relativeScaleFactorTM,0f));
		prizeTag = T2D.createString<T2DString>(_text,p,.27f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		
		prizeTag.tweenIn();
	}

	public void setBoughtSilent()
	{
		SaveManager.saveValue(itemName, true);
		T2D.safeDestroy(ref prizeTag);
	}

	public int getActivationPrize()
	{
		// Buy stores 1, which returns 0 here; only a stored value of 2 or more returns
		// activatePrize.
		if(SaveManager.loadValueInt(itemName)>1)
		{	
			return activatePrize;
		}else{
			
			return 0;
			
		}
	}

	public bool isBought()
	{
		return SaveManager.loadValueInt(itemName)>0;
	}

	public void Buy()
	{
		T2D.safeDestroy(ref prizeTag);

		Lantalin.dispatchEvent (new MessagePEventObject (PEvent.EffectAudio, "WeaponUnlock"));

		if(effectObject!=null)
		{
			effectObject.ExecuteUnlockEffect();
		}

		// Cancels a delayed label tween so no tag reappears after the purchase.
		StopAllCoroutines();

		SaveManager.saveValue(itemName, 1);
	
	}

	public void Select()
	{
		effectObject.startSelected ();
		
		// If setScale was never called, the scale at first selection becomes the base, so later
		// Select calls do not compound the 1.2 factor.
		if(defaultScale==Vector3.zero)
			defaultScale=transform.localScale;

		transform.localScale = defaultScale * 1.2f;
	}
	
	public void Deselect()
	{
		transform.localScale = defaultScale;
		effectObject.endSelected ();
		
	}
	void OnDestroy()
	{
		StopAllCoroutines();
		T2D.safeDestroy(ref prizeTag);
		
	}
}
