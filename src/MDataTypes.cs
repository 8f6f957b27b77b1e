/*
 * Declares shared data types: enums for collision, touch, tween, font, gear, device and ad
 * settings, small interfaces, and plain value-type structs. FEntity is the hub. It embeds
 * FVisualData, FPhysicsData, FCollisionData and TouchData by value, next to an IEntityLogic
 * reference, with a has-flag for each part. Visual and collision data in turn hold arrays of
 * FEntityAnchorSprite and FCollisionZone, each paired with its own count field. No type here has
 * method bodies.
 */
using System;
using UnityEngine;

public enum ColType
{
	basic,
	environment
}

public enum CollisionResponse
{
	full,
	sensor,
	disabled,
	immovable
}

/// <summary>
/// Underlying values are assigned explicitly and out of order: Constant is 100 and each Linear
/// member carries its own number, so (int)FallofType.Linear75 is 75, and Linear0, being 0, is the
/// default.
/// </summary>
public enum FallofType
{
	Linear0 = 0,
	Constant = 100,
	Linear10 = 10,
	Linear50 = 50,
	Linear75 = 75,
	Linear90 = 90,
	Linear20 = 20,
	Linear30 = 30,
}

public enum AccessoryCategory
{
	None,
	Hat,
	Glasses,
	Moustache
}

public enum AchievementState
{
	Available,
	CompletedLocal,
	CompletedRemoteReported,
	Locked
}

public enum TouchEventType
{
	press,
	release,
	releaseOutside,
	rollIn,
	rollOut,
	move
}

public enum SpecialRoundType
{
	Normal,
	FreeCoinMagnet,
	FreeCoinDoubler
}

public interface T2DEntity 
{
	void destroy();
}

public interface T3DEntity 
{
	void destroy();
}

/// <summary>
/// Holds the same five leading fields as TouchStruct plus the touched object and two inside flags.
/// As a struct it is copied on assignment, so setting wasConsumed on a copy leaves the original
/// unchanged.
/// </summary>
public struct TouchDataStruct
{
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhase phase;
	public bool wasConsumed;
	public GameObject touchedObject;
	public bool touchStartedInsideObject;
	public bool touchIsInsideObject;
}

public struct TouchStruct
{
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhase phase;
	public bool wasConsumed;
}

public struct TouchData
{
	public int fingerId;
	public bool contactStartedInside;
	public bool wasInside;
	public bool consumeTouches;
	public float radius;
	public float oldRadius;
	public Vector2 dimensions;
}

/// <summary>
/// FEntity is a struct, so assigning it copies the embedded data blocks, but the tweens array,
/// logicObject and any GameObject references inside stay shared between the copies.
/// </summary>
public struct FEntity
{
	public bool alive;
	public Vector3 position;
	public Vector3 rotation;
	public float scale;
	public float zValue;
	
	public IEntityLogic logicObject;
	public FVisualData visualData;
	public FPhysicsData simplePhysicsData;
	public FCollisionData collisionData;	
	public TouchData touchData;
		
	/// <summary>
	/// The part structs cannot be null, so these flags are the only marker in FEntity of which
	/// parts are in use; a default FEntity has every flag false.
	/// </summary>
	public bool hasLogicObject;
	public bool hasSimplePhysicsData;
	public bool hasSimpleCollisionData;
	public bool hasVisualData;
	public bool hasTouchData;
	public FEntityTween[] tweens;
	/// <summary>
	/// Stored apart from tweens.Length; nothing in the struct ties the two together.
	/// </summary>
	public int tweenAmount;
}

public struct FEntityAnchorSprite
{
	public int anchorId;
	public SpriteEngine engine;
}

public struct FVisualData
{
	public float scale;
	public Color color;
	public int anchorCount;
	public FEntityAnchorSprite[] anchorList;
	
	public bool hasGameObject;
	public float gameObjectInitialScale;
	public GameObject gameObject;
}

public struct FPhysicsData
{
	public float weight;
	public float dampValue;
	public Vector3 velocity;
	public bool affectedByGravity;
	public float sortVal;
}

public struct FCollisionData
{
	public int collisionZoneCount;
	public FCollisionZone[] collisionZones;
	public float bbRad;					//radius of bounding sphere
	public CollisionResponse collisionResponse;
	public ColType collisionType;
	public int collisionMask;
	public MeshCollider meshCollider;
}

public struct FCollisionZone
{
	public Vector3 localPos;
	public Vector3 rotatedLocalPos;
	public float radius;
}

public struct FCollision
{
	public int collidedWithId;
	public float impulse;
	public Vector3 normal;
	public Vector3 position;
}

public interface IEntityLogic
{
	int entityId { get; set; }
	/// <summary>
	/// Both properties are settable through the interface, so any holder of an IEntityLogic can
	/// assign them.
	/// </summary>
	FEntityEngine entityEngine { get; set; }
	void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId);
}

public interface IControllable
{
	float movingSpeed { get; set; }
	float rotatingSpeed { get; set; }
	
	void startMoving(Vector3 _direction);
	void stopMoving();
	
	void startRotating(Vector3 _rotation);
	void stopRotating();
	
	void setPosition(Vector3 _position);
	void setRotation(Vector3 _rotation);
}

/// <summary>
/// position is member 0, so a default SpriteTween or FEntityTween targets position.
/// </summary>
public enum TweenProperty
{
	position,
	additivePosition,
	scale,
	child_rot,
	rgb,
	alpha,
	child_scale,
	local_rot,
	child_and_local_rot,
	child_and_local_scale
};

public struct SpriteTween
{
	public int tweenId;
	public TweenProperty property;
	public bool removeSpriteAfterTween;
}

public struct FEntityTween
{
	public int tweenId;
	public TweenProperty property;
}

public enum TweenStyle
{
	linear,
	in_out_quad,
	in_quad,
	out_quad,
	in_out_cubic,
	out_bounce,
	ease_in_back,
	ease_out_back,
	ease_in_out_back,
	out_elastic,		
}

public enum EffectTextStyle
{
	Default,
	Bounce,
}

public struct CharacterSprite {
	
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int xAdvance;
}

public enum FontColor
{
	Silver,
	Gold,
	Epic,
	White,
	Green,
	Red,
	None
}

public enum GearWeapon
{
	eka,
	toka,
	kolmas,
	neljas,
	viides
}

public enum GearBoots
{
	eka,
	toka,
	kolmas,
	neljas,
	viides
}

/// <summary>
/// ios_Unknown is 0, so an unset Devices value reads as ios_Unknown.
/// </summary>
public enum Devices 
{
	ios_Unknown,
	iPadUnknown,
	iPhoneUnknown,
	iPodTouchUnknown,
	iPad1Gen,
	iPad2Gen,
	iPad4Gen,
	iPhone,
	iPhone3G,
	iPhone3GS,
	iPhone4,
	iPhone4S,
	iPodTouch1Gen,
	iPodTouch2Gen,
	iPodTouch3Gen,
	iPodTouch4Gen,
	android_high,
	android_mid,
	android_low
}

//--AudioPicker--
public enum AudioPickSubItemMode {
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously
}

public enum AudioSubItemType {
	Clip,
	Item
}

public enum ADCVideoZoneType {
    None,
    Interstitial,
    V4VC
}

public enum AdPlacement {
    Default,
    Startup,
    CoinGuy,
    Preroll
}

/// <summary>
/// Fail is set to -1, so NormalShown follows as 0 and IncentivizedShown as 1; a default
/// AdDisplayResult is therefore NormalShown, not Fail.
/// </summary>
public enum AdDisplayResult {
    Fail = -1,
    NormalShown,
    IncentivizedShown
}
