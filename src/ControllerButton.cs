/*
 * Attack button: an entity whose touch area is half the screen wide and the full screen tall,
 * placed a quarter screen width right of the origin, that forwards presses and releases to its
 * ControllerGroup as shootPressed and shootReleased. The red button sprite exists only while
 * attention is on: startAttention creates it through addVisual and stopAttention removes it. The
 * setters only store values. The entity picks up m_scale when enable rebuilds it, and the sprite
 * reads position, alpha and angle when addVisual creates it.
 */
using UnityEngine;

public class ControllerButton : BasicEntity
{
    // rendering components
    protected SpriteEngine spriteEngine;

    // font
    protected FontEngine p_fontEngine;

    // controller for communication
    protected ControllerGroup controller;

    // visual
    protected Quaternion m_rotation;
    protected float m_angle;

    protected Vector3 drawPosition = Vector3.zero;
    protected float m_alpha = 1f;
    protected float m_scale = 1f;
    protected float m_touchScale = 4f;

    protected bool m_heldDown;
    /// <summary>
    /// Sprite id of the attention visual; -1 means no sprite exists.
    /// </summary>
    public int m_joystickButtonId = -1;

    private bool isLocked;
    
    // Constructor
    public ControllerButton(ControllerGroup _controllerGroup)
    {
        entityEngine = T2D.entityEngine;
        spriteEngine = T2D.spriteEngine;

        controller = _controllerGroup;

        // Removing first means enable() never leaves an earlier entity registered; on a fresh
        // object the id is still 0, which the entity engine ignores.
        disable();
        enable();
    }

    public void enable()
    {
        // create joystick button
        enableJoystickButton();
    }

    public void disable()
    {
        disableJoystickButton();
    }

    public void lockControl()
    {
        isLocked = true;
    }

    public void unlockControl()
    {
        isLocked = false;
    }

    public override void handleTouch(TouchEventType _type, bool _started, int _touchId)
    {
        // While locked, new touches are dropped; a press held when the lock starts still gets its
        // release.
        if (isLocked && !m_heldDown) return;

        // A press is forwarded every time, but a release only when _started is true; m_heldDown
        // follows both.
        switch (_type) {
            case TouchEventType.press:
                controller.shootPressed();
                m_heldDown = true;
                break;
            case TouchEventType.release:
                if (_started) {
                    controller.shootReleased();
                }
                m_heldDown = false;
                break;
            case TouchEventType.releaseOutside:
                if (_started) {
                    controller.shootReleased();
                }
                m_heldDown = false;
                break;
            default:
                break;
        }
    }

    public void setScale(float _scale)
    {
        m_scale = _scale;
    }

    public void setPosition(Vector3 _pos)
    {
        drawPosition = _pos;
    }

    public void setRotation(Quaternion _rotation)
    {
        m_rotation = _rotation;
    }

    public void setAngle(float _angle)
    {
        m_angle = _angle;
    }

    public void setAlpha(float _alpha)
    {
        m_alpha = _alpha;
    }

    public void startAttention()
    {
        addVisual();
        
        float speed = 0.9f;
        // Repeated calls reuse the existing sprite and add six more tweens to it. Each tween lasts
        // 0.9 and swings the scale between 2 and 1, and the last argument steps 4.5, 3.6, 2.7,
        // 1.8, 0.9, 0, one tween length apart.
        spriteEngine.addTweenToSprite(m_joystickButtonId, TweenProperty.scale, TweenStyle.out_bounce, Vector3.one * 2f,
            Vector3.one, speed, speed * 5.00f);
        spriteEngine.addTweenToSprite(m_joystickButtonId, TweenProperty.scale, TweenStyle.out_bounce, Vector3.one,
            Vector3.one * 2f, speed, speed * 4.00f);
        spriteEngine.addTweenToSprite(m_joystickButtonId, TweenProperty.scale, TweenStyle.out_bounce, Vector3.one * 2f,
            Vector3.one, speed, speed * 3.00f);
        spriteEngine.addTweenToSprite(m_joystickButtonId, TweenProperty.scale, TweenStyle.out_bounce, Vector3.one,
            Vector3.one * 2f, speed, speed * 2.00f);
        spriteEngine.addTweenToSprite(m_joystickButtonId, TweenProperty.scale, TweenStyle.out_bounce, Vector3.one * 2f,
            Vector3.one, speed, speed * 1.00f);
        spriteEngine.addTweenToSprite(m_joystickButtonId, TweenProperty.scale, TweenStyle.out_bounce, Vector3.one,
            Vector3.one * 2f, speed, speed * 0.00f);
    }

    public void stopAttention()
    {
        removeVisual();
    }

    private void addVisual()
    {
        if (m_joystickButtonId != -1) return;
        
        T2DSpriteFrame sprite = T2DSpriteFrames.getFrame((int)SpriteObject.RedButton);

        // This is the same quarter-screen x that enableJoystickButton uses as the entity position,
        // taken off drawPosition when the sprite is attached to the entity.
        Vector3 offset = new Vector3(Screen.width * Lantalin.screenInverseScaleFactor / 4f, 0, 0);

        Vector3 ctrlPos = drawPosition - offset;

        m_joystickButtonId = entityEngine.createEntitySprite(entityId, spriteEngine, ctrlPos, sprite);
        // GUI + 7 sorts this sprite two above the joystick's GUI + 5; the sprite scale is set to 1
        // whatever m_scale is.
        spriteEngine.setSpriteOrder(m_joystickButtonId, (int)ParallaxType.GUI + 7, false);

        spriteEngine.setSpriteAlpha(m_joystickButtonId, m_alpha);
        spriteEngine.setSpriteScale(m_joystickButtonId, 1);
        spriteEngine.rotateSprite(m_joystickButtonId, new Vector3(0, 0, m_angle));
    }

    private void removeVisual()
    {
        if (m_joystickButtonId != -1) {
            spriteEngine.removeSprite(m_joystickButtonId);
        }
        // Reset to -1 so the next startAttention builds a fresh sprite.
        m_joystickButtonId = -1;
    }

    void enableJoystickButton()
    {
        // A new entity is added on every call, so disable must run first or the earlier one stays
        // registered.
        entityId = entityEngine.addEntity();
        entityEngine.initEntityLogic(entityId, this);
        entityEngine.setEntityVisualScale(entityId, m_scale);
        
        Vector3 pos = new Vector3(Screen.width * Lantalin.screenInverseScaleFactor / 4f, 0, 0);
        entityEngine.setEntityPosition(entityId, pos);

        // The touch size uses raw screen pixels, unlike the position, which is multiplied by
        // screenInverseScaleFactor.
        var halfScreenWidth = Screen.width * 0.5f;
        var touchableSize = new Vector2(halfScreenWidth, Screen.height);
        entityEngine.setEntityTouchRect(entityId, touchableSize, false);
    }

    void disableJoystickButton()
    {
        if (entityId != -1) {
            entityEngine.removeEntity(entityId);
        }
        entityId = -1;
    }
}
