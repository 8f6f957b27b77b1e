/// <summary>
/// One frame of a sprite atlas: its rectangle in atlas pixels (x, y from the top left corner) and
/// its size, which is also the sprite's drawn size in UI world units unless changed.
/// </summary>
public class T2DSpriteFrame
{
	public int x;
	public int y;
	public int width;
	public int height;

	public T2DSpriteFrame( int _x, int _y, int _width, int _height )
	{
		x = _x;
		y = _y;
		width = _width;
		height = _height;
	}
}
