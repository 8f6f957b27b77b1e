/*
 * Tab button for the shop: it keeps a 2D label plus either a pressable button that sends
 * ShopStateChanged for its tab, or a highlight sprite while selected, all placed at its 3D
 * position converted to 2D.
 */
using UnityEngine;

public class GearShopSelectButton : MonoBehaviour
{
	public void setTitle( FontColor _color )
	{
		T2D.safeDestroy( ref title );
		
		// The label sits 5 units above the button centre and is recreated on each call so its
		// colour can change.
		title = T2DString.createString<T2DString>(titleText, myT2DPosition + new Vector3(0, 5f, 0), 0.3f, FAlign.CENTER, FAlign.CENTER, _color );
	}

	private string titleText = " halohaa";

	private Vector3 myPosition;

	private ShopStatePEventObject m_eventObject;

	private void Awake()
	{
		setPosition3D( transform.position );
	}
	
	/// <summary>
	/// The event object built here is what DeSelect attaches to the pressable button, so setData
	/// must run before DeSelect.
	/// </summary>
	public void setData( GearShopModule.ShopState _state, string _title, bool _selected = false )
	{
		setPosition3D( transform.position );

		titleText = _title;
		
		m_eventObject = new ShopStatePEventObject( PEvent.ShopStateChanged, _state );

		setTitle( FontColor.Silver );
	}

	public void setPosition3D( Vector3 position )
	{
		myPosition = position;
		
		myT2DPosition = Lantalin.ConvertT3DtoT2DPoint( myPosition );
		
		if ( title != null )
		{
			title.setPosition( myT2DPosition );
		}
		
		if ( button != null )
		{
			button.setPosition( myT2DPosition );
		}
		
		if ( selectedSprite != null )
		{
			selectedSprite.setPosition( myT2DPosition );
		}
	}

	public void DeSelect()
	{
		T2D.safeDestroy( ref selectedSprite );
		T2D.safeDestroy( ref button );

		button = gameObject.AddComponent<T2DEventButton>();
		button.setEntity(T2DSpriteFrames.getFrame(66));
		button.setPosition( myT2DPosition );
		button.setEvent( m_eventObject );
		button.tweenIn();
		setTitle( FontColor.Silver );
	}

	public void Select()
	{
		// Removing the button means the active tab cannot be pressed again until DeSelect
		// recreates it.
		T2D.safeDestroy( ref button );
		
		selectedSprite = T2D.createSprite(T2DSpriteFrames.getFrame(65), myT2DPosition, 0f, 0 );

		setTitle( FontColor.Gold );
	}

	private void OnDestroy()
	{
		// Runs when removeTabs destroys the GameObject, so the 2D label, button and sprite are
		// removed with it.
		if ( button != null )
		{
			T2D.safeDestroy( ref button );
		}

		if ( selectedSprite != null )
		{
			T2D.safeDestroy( ref selectedSprite );
		}

		if ( title != null )
		{
			T2D.safeDestroy( ref title );
		}
	}

	private T2DEventButton button;
	private T2DSprite selectedSprite;
	private T2DString title;
	private Vector3 myT2DPosition;
	private bool selected;
}
