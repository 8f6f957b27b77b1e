/*
 * Movement joystick: an entity with a circular touch area and a blue knob sprite. A press or move
 * measures the touch against the cached screen centre and moves the knob up to innerRingRadius
 * times scale away. It then sends the resulting 0..1 vector to the ControllerGroup, as is or, in
 * digital mode, as a unit direction once past a dead zone. A release puts the knob back and sends
 * joystickReleased. Setters only store values; enable rebuilds the entity and sprite from them,
 * and setPosition must run before touches because it fixes the screen centre.
 */
using System;
using UnityEngine;

public class ControllerJoystick : BasicEntity
{
    /// <summary>
    /// Doubles the drag, so the knob reaches its limit when the finger is half the ring radius
    /// away.
    /// </summary>
    private const float SENSITIVITY = 2f;

    // rendering components
    protected SpriteEngine spriteEngine;

    // controller for communication
    protected ControllerGroup controller;

    // visual
    protected float m_originalRadius;
    protected Quaternion m_rotation;
    protected float m_angle;

    protected Vector2 m_screenPosition = Vector2.zero;
    protected Vector3 m_position = Vector3.zero;
    protected float m_alpha = 1f;
    protected float m_scale = 1f;
    protected float m_touchScale = 2f;

    protected bool m_heldDown;
    public int m_joystickButtonId = -1;

    /// <summary>
    ///  is the analog pos converted to digital pos with the deadzone
    /// </summary>
    public bool m_isDigital = true;
    /// <summary>
    /// Length of the 0..1 input below which digital mode reports a release instead of a direction.
    /// </summary>
    protected float m_digitalDeadZone = 0.15f;

    public float innerRingRadius = 50f;

    private bool isLocked;
    private bool isAttentionOn;

    // Constructor
    public ControllerJoystick(ControllerGroup _controller)
    {
        entityEngine = T2D.entityEngine;
        spriteEngine = T2D.spriteEngine;

        controller = _controller;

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
        // Unlike the button, a lock drops releases too, so a knob held when the lock starts is not
        // recentered by that release.
        if (isLocked) return;

        switch (_type) {
        case TouchEventType.move:
            moveJoystick(_touchId);
            break;
        case TouchEventType.press:
            // Touching the joystick ends the attention animation.
            if (isAttentionOn) {
                stopAttention();
            }
            moveJoystick(_touchId);
            m_heldDown = true;
            break;
        case TouchEventType.release:
            centerJoystick();
            break;
        case TouchEventType.releaseOutside:
            centerJoystick();
            m_heldDown = false;
            break;
        default:
            break;
        }
    }

    protected virtual void moveJoystick(int _touchId)
    {
        Vector2 touchPosition = TouchManager2D.touches[_touchId].position;
        Vector2 centre = new Vector2(m_screenPosition.x, m_screenPosition.y);
        Vector2 drag = touchPosition - centre;

        var maxOffset = innerRingRadius * m_scale;
        // Example at scale 1, where the limit is 50: a 20-pixel drag gives 40 and input length
        // 0.8, while a 3-pixel drag gives 6 and length 0.12, which digital mode treats as
        // released.
        float offsetLength = drag.magnitude * SENSITIVITY;
        if (offsetLength > maxOffset) {
            offsetLength = maxOffset;
        }

        float angle = Mathf.Atan2(drag.y, drag.x);
        Vector3 knobOffset = new Vector3(Mathf.Cos(angle) * offsetLength, Mathf.Sin(angle) * offsetLength);
        // The offset is computed from screen coordinates and added to the world-space centre
        // m_position.
        Vector3 pos = m_position + knobOffset;

        entityEngine.setEntityPosition(entityId, pos);

        Vector2 knobOffset2D = new Vector2(knobOffset.x, knobOffset.y);
        // The vector is divided by the clamped radius, so its length is in 0..1; a zero scale
        // makes maxOffset zero and this division invalid.
        Vector2 input = knobOffset2D / maxOffset;

        if (m_isDigital) {
            Vector2 digitalInput = new Vector2(input.x, input.y);
            if (digitalInput.magnitude > m_digitalDeadZone) {
                // Any input past the dead zone is normalized to length 1, so digital mode carries
                // direction only.
                digitalInput.Normalize();
                controller.joystickMoved(digitalInput);
            }else{
                controller.joystickReleased();
            }
        }
        else {
            controller.joystickMoved(input);
        }
    }

    protected virtual void centerJoystick()
    {
        entityEngine.setEntityPosition(entityId, m_position);
        controller.joystickReleased();
    }

    public void setScale(float _scale)
    {
        m_scale = _scale;
    }

    public void setPosition(Vector3 _pos)
    {
        m_position = _pos;
        // Cached here once; moveJoystick uses this value as the drag centre until the next
        // setPosition, and the screen point's z is dropped.
        m_screenPosition = entityEngine.m_camera.WorldToScreenPoint(m_position);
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
        // The flag stops repeated calls from stacking tweens. Each of the six tweens lasts 0.9,
        // and the last argument steps from 4.5 down to 0 in steps of 0.9.
        if (isAttentionOn) return;
        
        isAttentionOn = true;

        float speed = 0.9f;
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
        if (!isAttentionOn) return;
        
        isAttentionOn = false;
        
        spriteEngine.removeTweens(m_joystickButtonId);
        // Removing tweens mid-bounce can leave the sprite at any scale between 1 and 2, so the
        // scale it was built with is set back explicitly.
        spriteEngine.setSpriteScale(m_joystickButtonId, m_scale);
    }
    
    private void enableJoystickButton()
    {
        T2DSpriteFrame sprite = T2DSpriteFrames.getFrame((int)SpriteObject.BlueButton);

        entityId = entityEngine.addEntity();
        entityEngine.initEntityLogic(entityId, this);

        entityEngine.setEntityVisualScale(entityId, m_scale);
        // The radius is m_touchScale times scale times half the sprite width, which is the full
        // sprite width at scale 1; a 100-wide sprite at scale 0.75 gives 75.
        entityEngine.setEntityTouchCircle(entityId, m_touchScale * m_scale * sprite.width * 0.5f, false);
        entityEngine.setEntityPosition(entityId, m_position);

        m_joystickButtonId =
            entityEngine.createEntitySprite(entityId, spriteEngine, Vector3.zero, sprite);
        spriteEngine.setSpriteOrder(m_joystickButtonId, (int)ParallaxType.GUI + 5, false);
        spriteEngine.setSpriteAlpha(m_joystickButtonId, m_alpha);
        spriteEngine.setSpriteScale(m_joystickButtonId, m_scale);
        spriteEngine.rotateSprite(m_joystickButtonId, new Vector3(0, 0, m_angle));

        // Starts the knob at the centre. This also calls joystickReleased, so every rebuild stops
        // the character.
        centerJoystick();
    }

    void disableJoystickButton()
    {
        if (entityId != -1) {
            entityEngine.removeEntity(entityId);
        }
        entityId = -1;
    }
}
