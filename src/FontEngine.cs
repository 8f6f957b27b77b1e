using UnityEngine;

/// <summary>
/// Bitmap-font text on its own sprite engine (m_spriteEngine). Each string is one anchor sprite
/// (no frame, not drawn) at the string's position with one child sprite per visible glyph; the
/// anchor id is the string id, so moving, colouring, fading or scaling the anchor sprite
/// (child_and_local_scale) moves the whole string. Removing the anchor removes the string.
/// The font art ("Font", "Font-low") is missing, so the glyph table is a placeholder in code:
/// every printable ASCII character the same plain size (51 wide per character and 58 high at size
/// 1, the measures T2DString.getWidth/getHeight use); other characters show as '?'.
/// The text of each string is kept: getStringText(id).
/// </summary>
public class FontEngine
{
	private const int FIRST_CHARACTER = 32;
	private const int LAST_CHARACTER = 126;
	private const int GLYPH_WIDTH = 46;
	private const int GLYPH_HEIGHT = 58;
	private const int GLYPH_ADVANCE = 51;
	private const int GLYPH_CELL = 64;
	private const int TEXTURE_WIDTH = 1024;
	private const int TEXTURE_HEIGHT = 512;
	private const int ANCHOR_SPRITES = 200;

	public SpriteEngine m_spriteEngine;

	/// <summary>
	/// Distance between lines at size 1.
	/// </summary>
	public float m_lineHeight = GLYPH_HEIGHT;

	private CharacterSprite[] m_characters;
	private T2DSpriteFrame[] m_glyphFrames;

	// Text of each string, indexed by its anchor sprite id (null for glyph sprites).
	private string[] m_texts;

	/// <summary>
	/// maxCharacters glyph sprites plus room for the strings' anchor sprites.
	/// </summary>
	public FontEngine( string fontFolder, int maxCharacters, Camera cameraReference, int layer, bool _pixelSnap )
	{
		m_spriteEngine = new SpriteEngine( fontFolder + "/font", cameraReference, layer, maxCharacters + ANCHOR_SPRITES, TEXTURE_WIDTH, TEXTURE_HEIGHT, _pixelSnap, true );
		m_texts = new string[ m_spriteEngine.m_sprites.Length ];

		setCharacters();
	}

	private void setCharacters()
	{
		int count = LAST_CHARACTER - FIRST_CHARACTER + 1;
		int columns = TEXTURE_WIDTH / GLYPH_CELL;

		m_characters = new CharacterSprite[ count ];
		m_glyphFrames = new T2DSpriteFrame[ count ];

		for( int i = 0; i < count; i += 1 )
		{
			CharacterSprite c;
			c.x = ( i % columns ) * GLYPH_CELL;
			c.y = ( i / columns ) * GLYPH_CELL;
			c.width = GLYPH_WIDTH;
			c.height = GLYPH_HEIGHT;
			c.offsetX = ( GLYPH_ADVANCE - GLYPH_WIDTH ) / 2;
			c.offsetY = 0;
			c.xAdvance = GLYPH_ADVANCE;

			m_characters[ i ] = c;
			m_glyphFrames[ i ] = new T2DSpriteFrame( c.x, c.y, c.width, c.height );
		}
	}

	public void update()
	{
		m_spriteEngine.update();
	}

	/// <summary>
	/// Lays the text out at _position (UI world units) and returns the string id (-1 when the
	/// sprite engine is full). _size scales the glyphs; lines split at '\n' are m_lineHeight *
	/// _size apart. _xAlignment LEFT/RIGHT puts the position at the lines' left/right end, else at
	/// their centre; _yAlignment TOP/BOTTOM at the block's top/bottom, else at its middle.
	/// FontColor.None leaves the glyphs' own colour.
	/// </summary>
	public int createString( string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor = FontColor.None )
	{
		if( _text == null ) _text = "";

		int anchorId = m_spriteEngine.addSprite( _position, null );
		if( anchorId < 0 ) return -1;

		m_texts[ anchorId ] = _text;

		Color color = getColor( _fontColor );
		m_spriteEngine.setSpriteColor( anchorId, color, true );

		string[] lines = _text.Split( '\n' );
		float lineHeight = m_lineHeight * _size;
		float blockHeight = lines.Length * lineHeight;

		float top;
		if( _yAlignment == FAlign.TOP )
			top = 0f;
		else if( _yAlignment == FAlign.BOTTOM )
			top = blockHeight;
		else
			top = blockHeight * 0.5f;

		for( int l = 0; l < lines.Length; l += 1 )
		{
			string line = lines[ l ];
			float lineWidth = measure( line ) * _size;

			float left;
			if( _xAlignment == FAlign.LEFT )
				left = 0f;
			else if( _xAlignment == FAlign.RIGHT )
				left = -lineWidth;
			else
				left = -lineWidth * 0.5f;

			float lineTop = top - l * lineHeight;
			float pen = 0f;

			for( int i = 0; i < line.Length; i += 1 )
			{
				char character = line[ i ];
				if( character == '\r' ) continue;

				int index = getCharacterIndex( character );
				CharacterSprite glyph = m_characters[ index ];

				if( character != ' ' && character != '\t' )
				{
					Vector3 offset = new Vector3( left + ( pen + glyph.offsetX + glyph.width * 0.5f ) * _size,
					                              lineTop - ( glyph.offsetY + glyph.height * 0.5f ) * _size, 0f );

					int glyphId = m_spriteEngine.addSprite( offset, m_glyphFrames[ index ] );

					// With the engine full the rest of the text is not drawn; the text is kept.
					if( glyphId < 0 ) return anchorId;

					m_texts[ glyphId ] = null;
					m_spriteEngine.setSpriteParent( glyphId, anchorId );
					m_spriteEngine.setSpriteScale( glyphId, _size );
					m_spriteEngine.setSpriteColor( glyphId, color, true );
				}

				pen += glyph.xAdvance;
			}
		}

		return anchorId;
	}

	/// <summary>
	/// Removes the string (its anchor sprite and glyphs).
	/// </summary>
	public void removeStringWithAnchor( int _anchorId )
	{
		if( _anchorId < 0 || _anchorId >= m_texts.Length ) return;

		m_spriteEngine.removeSprite( _anchorId );
		m_texts[ _anchorId ] = null;
	}

	/// <summary>
	/// Colours the string's glyphs (and anchor), alpha included.
	/// </summary>
	public void setStringColor( int _anchorId, Color _color )
	{
		m_spriteEngine.setSpriteColor( _anchorId, _color, true );
	}

	/// <summary>
	/// The text of the string with this id, or null when no string has it. Every id with a text
	/// is a live anchor sprite: m_spriteEngine.m_sprites[id].position is the string's position.
	/// </summary>
	public string getStringText( int id )
	{
		if( id < 0 || id >= m_texts.Length ) return null;
		if( !m_spriteEngine.m_sprites[ id ].alive ) return null;

		return m_texts[ id ];
	}

	private float measure( string _line )
	{
		float width = 0f;

		for( int i = 0; i < _line.Length; i += 1 )
		{
			if( _line[ i ] == '\r' ) continue;
			width += m_characters[ getCharacterIndex( _line[ i ] ) ].xAdvance;
		}

		return width;
	}

	private int getCharacterIndex( char _character )
	{
		if( _character == '\t' ) _character = ' ';

		if( _character < FIRST_CHARACTER || _character > LAST_CHARACTER )
			_character = '?';

		return _character - FIRST_CHARACTER;
	}

	/// <summary>
	/// Tints in the sprite engine's convention (0.5 grey = the art unchanged; the placeholder
	/// glyphs are white).
	/// </summary>
	private static Color getColor( FontColor _fontColor )
	{
		switch( _fontColor )
		{
			case FontColor.Silver: return new Color( 0.40f, 0.42f, 0.46f, 1f );
			case FontColor.Gold:   return new Color( 0.50f, 0.40f, 0.10f, 1f );
			case FontColor.Epic:   return new Color( 0.38f, 0.16f, 0.50f, 1f );
			case FontColor.White:  return new Color( 0.50f, 0.50f, 0.50f, 1f );
			case FontColor.Green:  return new Color( 0.16f, 0.48f, 0.16f, 1f );
			case FontColor.Red:    return new Color( 0.50f, 0.12f, 0.10f, 1f );
			default:               return SpriteEngine.NEUTRAL_COLOR;
		}
	}
}
