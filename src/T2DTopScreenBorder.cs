/*
 * Creates one border sprite from frame 14 along the top of the main orthographic camera view when
 * the component wakes, and removes it in destroy.
 */
using UnityEngine;

public class T2DTopScreenBorder : MonoBehaviour
{
    private SpriteEngine spriteEngine;
    private int borderSpriteId = -1;

    public void Awake()
    {
        spriteEngine = T2D.spriteEngine;

        float leftOffset = 0f;

        // y is orthographicSize minus half the frame height plus 1, placing the sprite's centre
        // just under the top of the camera view at x 0.
        borderSpriteId = spriteEngine.addSprite(new Vector3(0f + leftOffset, Camera.main.orthographicSize - T2DSpriteFrames.getFrame(14).height * 0.5f + 1f, 0),
                                            T2DSpriteFrames.getFrame(14));
        spriteEngine.setSpriteOrder(borderSpriteId, 2);
        spriteEngine.rotateSprite(borderSpriteId, new Vector3(0, 0, 180));
        // The width is set to the screen width plus 200, while the height stays the frame's own
        // height.
        spriteEngine.setSpriteDimensions(borderSpriteId, Screen.width + 200, T2DSpriteFrames.getFrame(14).height);
    }

    public void setColor(Color _color)
    {
        spriteEngine.setSpriteColor(borderSpriteId, _color, true);
    }

    public void destroy()
    {
        StopAllCoroutines();

        if (borderSpriteId != -1)
        {
            spriteEngine.removeSprite(borderSpriteId);
            borderSpriteId = -1;
        }

        Destroy(this);
    }
}
