/*
 * Each class bundles a PEvent with the payload fields of one kind of event, passing the event up
 * to the PEventObject constructor and filling public fields. A listener casts the base object to
 * the subclass that matches the event before reading the payload. Most classes derive straight
 * from PEventObject. CallbackMessagePEventObject and NotificationPEventObject extend
 * MessagePEventObject, and ScoreTextPEventObject extends EffectTextPEventObject, so one cast to a
 * base type still reads the shared fields.
 */
using UnityEngine;

/* PEventObject's are containers for bundling references when dispatching events
 * used together with PEventManager, this class allows you to cast your object
 * into the correct type before looping through the eventlisteners
 */

public class PEventObject
{
	/// <summary>
	/// The event every subclass carries, set only through this base constructor.
	/// </summary>
	public PEvent m_event;
	
	public PEventObject( PEvent _event )
	{
		m_event = _event;
	}
}


public class EffectTextPEventObject : PEventObject
{
	public string message;
	public FontColor fontColor;
	public float fontSize;
	public FAlign xAlign;
	public FAlign yAlign;
	public EffectTextStyle style;
	public int queuePriority;
	
	/// <summary>
	/// Defaults are a silver font at size 0.75, top-left alignment, the default style and queue
	/// priority 1.
	/// </summary>
	public EffectTextPEventObject( PEvent _event, string _message, FontColor _fontColor = FontColor.Silver, float _fontSize = 0.75f, FAlign _xAlign = FAlign.LEFT, FAlign _yAlign = FAlign.TOP, EffectTextStyle _style = EffectTextStyle.Default, int _queuePriority = 1 ) : base( _event )
	{
		message = _message;
		fontColor = _fontColor;
		fontSize = _fontSize;
		xAlign = _xAlign;
		yAlign = _yAlign;
		style = _style;
		queuePriority = _queuePriority;
	}
}


public class CoinPEventObject : PEventObject
{
	public int coinCount;
	public bool tappedCoin;		// determinates whether player tapped a coin or not
	public bool purchasedCoins;	// determinates whether player got awarded coins for activities or not
	
	public CoinPEventObject( PEvent _event, int _coinCount, bool _tappedCoin = false, bool _purchasedCoins = false ) : base( _event )
	{
		coinCount = _coinCount;
		tappedCoin = _tappedCoin;
		purchasedCoins = _purchasedCoins;
	}
}


public class PropDestroyedPEventObject : PEventObject
{
	public PropType m_prop;
	
	public PropDestroyedPEventObject( PEvent _event, PropType _prop ) : base( _event )
	{
		m_prop = _prop;
	}	
}


public class WeaponPEventObject : PEventObject
{
	public GearShopWeapon m_weapon;
	
	public WeaponPEventObject( PEvent _event, GearShopWeapon _weapon ) : base( _event )
	{
		m_weapon = _weapon;
	}
}


public class MedalPressedPEventObject : PEventObject
{
	public BuzzType buzzType;
	/// <summary>
	/// Stores the sender Transform itself rather than a copied vector, so reading it later gives
	/// the transform's position at that moment.
	/// </summary>
	public Transform position;
	public string text;
	
	public MedalPressedPEventObject( PEvent _event, BuzzType _buzzType, string _text, Transform sender ) : base( _event )
	{
		buzzType = _buzzType;
		position = sender;
		text = _text;
	}
}

public class MessagePEventObject : PEventObject
{
	public string m_message;
	
	public MessagePEventObject( PEvent _event, string _message ) : base( _event )
	{
		m_message = _message;
	}
}


public class CallbackMessagePEventObject : MessagePEventObject
{
	/// <summary>
	/// Null unless the caller supplies one, so listeners check it before invoking.
	/// </summary>
	public System.Action callback;
	
	public CallbackMessagePEventObject( PEvent _event, string _message, System.Action _callback = null ) : base( _event, _message )
	{
		callback = _callback;
	}
}


public class NotificationPEventObject : MessagePEventObject
{
	public bool isScreenShottable;
	/// <summary>
	/// Null unless the caller supplies one.
	/// </summary>
	public System.Action callback;
	
	public NotificationPEventObject( PEvent _event, string _message, bool _isScreenShottable = false, System.Action _callback = null ) : base( _event, _message )
	{
		isScreenShottable = _isScreenShottable;
		callback = _callback;
	}
}

public class BuzzPEventObject : PEventObject
{
	public BuzzType buzzType;
	public int price;
	
	public BuzzPEventObject( PEvent _event, BuzzType _buzzType, int _price ) : base( _event )
	{
		buzzType = _buzzType;
		price = _price;
	}
}


public class ShopStatePEventObject : PEventObject
{
	public GearShopModule.ShopState shopState;
	
	public ShopStatePEventObject( PEvent _event, GearShopModule.ShopState _shopState ) : base( _event )
	{
		shopState = _shopState;
	}
}


public class TextPEventObject : PEventObject
{
	public string text;
	
	public TextPEventObject( PEvent _event, string _text ) : base( _event )
	{
		text = _text;
	}
}


public class PostGamePEventObject : PEventObject
{
	/// <summary>
	/// Only one of the two value fields is set, chosen by overload resolution; e.g. new
	/// PostGamePEventObject(e, 5, "x") picks the int constructor, leaving lastIntGameValue 5 and
	/// lastGameValue 0.
	/// </summary>
	public long lastGameValue;
	public int lastIntGameValue;
	public string weaponName;
	
	public PostGamePEventObject( PEvent _event, long _value, string _weaponName ) : base( _event )
	{
		lastGameValue = _value;
		weaponName = _weaponName;
	}

	public PostGamePEventObject( PEvent _event, int _value, string _weaponName ) : base( _event )
	{
		lastIntGameValue = _value;
		weaponName = _weaponName;
	}
}


public class ComboPEventObject : PEventObject
{
	public ScoreType currentComboLevel;
	
	public ComboPEventObject( PEvent _event, ScoreType _currentComboLevel ) : base ( _event )
	{
		currentComboLevel = _currentComboLevel;
	}
}


public class BuzzTypePEventObject : PEventObject
{
	public BuzzType buzzType;
	
	public BuzzTypePEventObject( PEvent _event, BuzzType _buzzType ) : base ( _event )
	{
		buzzType = _buzzType;
	}
}
	

public class BoolPEventObject : PEventObject
{
	public bool m_bool;
	
	public BoolPEventObject( PEvent _event, bool _bool ) : base ( _event )
	{
		m_bool = _bool;
	}
}


public class IntPEventObject : PEventObject
{
	public int m_int;

	public IntPEventObject( PEvent _event, int _int ) : base ( _event )
	{
		m_int = _int;
	}
}


public class LongPEventObject : PEventObject
{
	/// <summary>
	/// Holds the full 64-bit value passed to the constructor.
	/// </summary>
	public long m_int;

	public LongPEventObject( PEvent _event, long _long ) : base ( _event )
	{
		m_int = _long;
	}
}


public class FloatPEventObject : PEventObject
{
	public float m_float;
	
	public FloatPEventObject( PEvent _event, float _float ) : base ( _event )
	{
		m_float = _float;
	}
}


public class ScorePEventObject : PEventObject
{
	public int scoreCount;
	public ScoreType scoreType;
	public bool frenzy;
	/// <summary>
	/// Defaults to 1 when the caller omits it.
	/// </summary>
	public float frenzyBuildup;
	public bool tutorial;
	
	public ScorePEventObject( PEvent _event, int _scoreCount, ScoreType _scoreType, bool _frenzy = false, float _frenzyBuildup = 1, bool _tutorial = false ) : base ( _event )
	{
		this.scoreCount = _scoreCount;
		this.scoreType = _scoreType;
		this.frenzy = _frenzy;
		this.frenzyBuildup = _frenzyBuildup;
		this.tutorial = _tutorial;
	}
}


public class ScoreTextPEventObject : EffectTextPEventObject
{
	/// <summary>
	/// World-space position supplied as the first constructor argument.
	/// </summary>
	public Vector3 position;
	
	/// <summary>
	/// The base call is given LEFT, TOP and priority 0, but the body then overwrites every field
	/// from the arguments, so the finished object holds the caller's alignments and priority. For
	/// example, passing CENTER for _xAlign ends with xAlign CENTER, and omitting _queuePriority
	/// ends with 1.
	/// </summary>
	public ScoreTextPEventObject( Vector3 worldPos, PEvent _event, string _message, FontColor _fontColor = FontColor.Silver, float _fontSize = 0.75f, FAlign _xAlign = FAlign.LEFT, FAlign _yAlign = FAlign.TOP, EffectTextStyle _style = EffectTextStyle.Default, int _queuePriority = 1 ) : base( _event, _message, _fontColor, _fontSize, FAlign.LEFT, FAlign.TOP, _style, 0 )
	{
		this.message = _message;
		this.fontColor = _fontColor;
		this.fontSize = _fontSize;
		this.xAlign = _xAlign;
		this.yAlign = _yAlign;
		this.style = _style;
		this.queuePriority = _queuePriority;
		this.position = worldPos;
	}
}
