using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sprite record of a SpriteEngine (element of m_sprites, indexed by sprite id). position,
/// rotation and scale are the sprite's own; a sprite that follows an entity or a string anchor
/// is drawn relative to that parent. width and height are the drawn size before scaling: the
/// frame's size, or what setSpriteDimensions gave.
/// </summary>
public class SpriteEngineSprite
{
	public bool alive;
	public T2DSpriteFrame frame;

	public Vector3 position;
	public Vector3 rotation;
	public float scale = 1f;
	public Color color = SpriteEngine.NEUTRAL_COLOR;
	public int order;

	public float width;
	public float height;

	// Scale and z rotation handed on to child sprites (glyphs of a string anchor) but not used
	// for the sprite itself.
	internal float childScale = 1f;
	internal float childRotation;

	// setSpriteDimensions was called, so a new frame keeps the size.
	internal bool customSize;

	// Parent sprite in the same engine (-1 = none) and the child sprites that follow this one.
	internal int parentId = -1;
	internal List<int> children = new List<int>();

	// Transform of the entity this sprite is anchored to (identity when not anchored).
	internal FEntityEngine anchorEngine;
	internal int anchorEntity = -1;
	internal Vector3 anchorPosition;
	internal float anchorRotation;
	internal float anchorScale = 1f;

	// Running tweens, in the order they were added; tweenId indexes the engine's tween pool.
	internal SpriteTween[] tweens = new SpriteTween[4];
	internal int tweenAmount;

	public float getScaledWidth()
	{
		return width * scale;
	}

	public float getScaledHeight()
	{
		return height * scale;
	}
}
