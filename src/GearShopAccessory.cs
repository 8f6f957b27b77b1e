/*
 * Shows a shop item as a 3D model that is black until bought and white after, with a gold price
 * label below it while locked. Ownership lives in the save store under itemName, which Awake fills
 * from the object name when left blank. Awake must therefore run before Start builds the button
 * and reads that key. Start attaches a button that sends BuyAcessoryPressed with itemName, and
 * Buy, Select and Deselect are left to outside callers.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GearShopAccessory : MonoBehaviour
{
	public string playerPresentableName;
	public string itemName;
	[SerializeField]
	public int prize;
	[SerializeField]
	public int myIndex;
	private Renderer m_renderer;
	private Material m_material;

	private Vector3 defaultScale;
	private T2DString prizeTag;
	private  T3DEventActionButton myButton;
	[SerializeField]
	private GameObject visualObject;
	private SelectionEffect effectObject;
	private Color lockedColor = Color.black;
	private Color unlockedColor = Color.white;
	private void Awake()
	{
		effectObject = GetComponentInChildren<SelectionEffect>();
		m_renderer = visualObject.GetComponentInChildren<Renderer>();
		m_material = m_renderer.material;
		m_material.color = this.lockedColor;
		// An empty name falls back to the object name with every "(Clone)" and "Ui" removed, e.g.
		// "UiHatBlue(Clone)" becomes "HatBlue", and that text becomes the save key.
		if (this.itemName == null || this.itemName == string.Empty) {
			this.itemName = gameObject.name;
			this.itemName = this.itemName.Replace ("(Clone)", string.Empty);
			this.itemName = this.itemName.Replace ("Ui", string.Empty);
		}

		effectObject.endSelected ();
	}
	private void Start()
	{
		myButton = gameObject.AddComponent<T3DEventActionButton> ();
		myButton.setEvent (new MessagePEventObject (PEvent.BuyAcessoryPressed, itemName));


		if (this.isBought ()) {
			m_material.color = unlockedColor;
		
		} else {

			createPrizeTag(null,true);
			m_material.color = lockedColor;
		
		}
	}

	public void setScale(Vector3 scale)
	{
		defaultScale = scale;
		transform.localScale = scale;
	}

	private void createPrizeTag(string text=null,bool ignoreAnimateIn=false)
	{
		if(text==null)
		{
			text ="$"+ prize.ToString();
		}
		T2D.safeDestroy(ref prizeTag);
		if(ignoreAnimateIn==true)
		{
			Vector3 tagP = Lantalin.ConvertT3DtoT2DPoint(transform.position+ new Vector3(0f,-0.15f,0));
			prizeTag = T2D.createString<T2DString>(text,tagP,.27f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);

		}else{

			StartCoroutine(tweenInText(text));
		}

	}

	public int getPrize()
	{
		return this.prize;
	}

	IEnumerator tweenInText(string text)
	{
		yield return new WaitForSeconds(1f);
		createAndTweentextIn(text);
	}
	
	private void createAndTweentextIn(string text)
	{
		T2D.safeDestroy(ref prizeTag);
		Vector3 tagP = Lantalin.ConvertT3DtoT2DPoint(transform.position+new Vector3(0f,-.15f,0));
		prizeTag = T2D.createString<T2DString>(text,tagP,.27f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		
		prizeTag.tweenIn();
	}
	
	public void setBoughtSilent()
	{
		SaveManager.saveValue(itemName, 1);
		T2D.safeDestroy(ref prizeTag);
	}

	public bool isBought()
	{
		return SaveManager.loadValueInt(itemName)>0;
	}

	public void Buy()
	{
		T2D.safeDestroy(ref prizeTag);
		// Cancels a pending delayed tag so it cannot reappear after the purchase.
		StopAllCoroutines();

		this.m_material.color = unlockedColor;

		ParticleSystem p = GetComponentInChildren<ParticleSystem> ();
		p.Play ();

		SaveManager.saveValue(itemName, true);
	
	}

	public void Select()
	{
		this.effectObject.startSelected ();
		// Relies on setScale having stored defaultScale first; the factor 1.2 enlarges the item by
		// a fifth.
		transform.localScale = defaultScale * 1.2f;
	}

	public void Deselect()
	{
		this.effectObject.endSelected ();
		transform.localScale = defaultScale;

	}
	void OnDestroy()
	{
		// Stopping coroutines before destroying the tag keeps a delayed label from being created
		// after the item is gone.
		StopAllCoroutines();
		T2D.safeDestroy(ref prizeTag);
	
	}
}
