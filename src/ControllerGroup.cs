/*
 * Connects one movement joystick and one attack button to a PlayerCharacter. The constructor
 * enables the group: it copies position, scale and angle from the EntityTransform, creates both
 * controls when showUI is set, and places them. The controls call back into joystickMoved,
 * joystickReleased, shootPressed and shootReleased, which drive the character, so character must
 * be assigned before input arrives. Lock, attention and hide calls go to whichever control exists.
 */
using UnityEngine;

public class ControllerGroup
{
    // component connections
    protected PlayerMovement m_movingComponent;
    protected PlayerCharacter m_character;
    /// <summary>
    /// Guards enableController. disableController clears it, so a later enable runs initialize
    /// again and builds new controls.
    /// </summary>
    protected bool m_enabled;

    // original position
    protected EntityTransform m_transform;

    // visual reltations
    protected float m_scale = 1f;
    protected float m_angle;
    protected Quaternion m_rotation;
    protected float m_alpha = 1f;

    protected Vector3 m_controllerPosition;

    protected Vector3 m_joystickPositionLeft = Vector3.zero;
    protected Vector3 m_joystickPositionRight = Vector3.zero;

    // joystick components
    protected ControllerJoystick m_joystickLeft;
    protected ControllerButton m_joystickRight;
    
    // last joystick input
    protected Vector2 m_lastJoystickPosition = Vector2.zero;

    // On the last update, which direction was the joystick pushed in.
    public Vector2 lastJoystickDirection = Vector2.zero;

    // Should the UI be shown for this controller group
    private bool showUI = true;

    // Constructor
    public ControllerGroup(EntityTransform _transform, bool _showUI)
    {
        m_transform = _transform;
        showUI = _showUI;

        enableController();
    }

    // properties
    public PlayerMovement movingComponent
    {
        get { return m_movingComponent; }
        set { m_movingComponent = value; }
    }

    public PlayerCharacter character
    {
        get { return m_character; }
        set { m_character = value; }
    }

    protected void initialize()
    {
        // save the position (as global)

        m_scale = m_transform.scale;
        m_controllerPosition = new Vector3(m_transform.x, m_transform.y, m_transform.z);
        m_angle = m_transform.angle;
        // Rotation about the screen's z axis, which turns each control's relative offset into the
        // group's frame.
        m_rotation = Quaternion.AngleAxis(m_angle, Vector3.forward);

        // Without UI both controls stay null, and the methods that use them skip them.
        if (showUI) {
            // create button controls
            m_joystickLeft = new ControllerJoystick(this);
            // Digital mode turns the joystick into fixed-length direction input with a dead zone.
            m_joystickLeft.m_isDigital = true;
            m_joystickRight = new ControllerButton(this);
        }
    }

    public void setRelativePositions(Vector3 _joystickPositionLeft, Vector3 _joystickPositionRight)
    {
        m_joystickPositionLeft = _joystickPositionLeft;
        m_joystickPositionRight = _joystickPositionRight;

        // reposition all components

        setIntoRightPlace();
    }

    void setIntoRightPlace()
    {
        if (m_joystickLeft != null) {
            // Example: with angle -90, an offset of (140, 120) rotates to (120, -140) before the
            // group position is added.
            Vector3 joystickPosition = m_controllerPosition + m_rotation * m_joystickPositionLeft;
            m_joystickLeft.setPosition(joystickPosition);
            m_joystickLeft.setScale(m_scale);
            m_joystickLeft.setAlpha(m_alpha);
            m_joystickLeft.setAngle(m_angle);

            // Rebuilding the entity is what applies the new position, scale, alpha and angle,
            // since enableJoystickButton reads them only then. It also recenters the knob and
            // stops the character.
            m_joystickLeft.disable();
            m_joystickLeft.enable();
        }

        if (m_joystickRight != null) {
            Vector3 attackPosition = m_controllerPosition + m_rotation * m_joystickPositionRight;
            m_joystickRight.setPosition(attackPosition);
            m_joystickRight.setScale(m_scale);
            m_joystickRight.setAlpha(m_alpha);
            m_joystickRight.setAngle(m_angle);

            // For the button, the rebuild applies only the scale to the entity. Position, alpha
            // and angle reach the sprite only when addVisual next creates it.
            m_joystickRight.disable();
            m_joystickRight.enable();
        }
    }

    public void shootPressed()
    {
        m_character.Attack();
    }

    public void shootReleased()
    {
        if (m_character != null) {
            m_character.release();
        }
    }

    public void joystickMoved(Vector2 _direction)
    {
        joystickMoved(_direction, true, true);
    }

    public void joystickMoved(Vector2 _direction, bool move, bool rotate)
    {
        // FPS mode hands the raw direction to MoveFps and leaves lastJoystickDirection and
        // m_lastJoystickPosition untouched.
        if (GameModule.fpsMode) {
            // Hoitaa walk ja rotate yhtaaikaa.
            m_character.MoveFps(_direction);
            return;
        }
        
        
        lastJoystickDirection = _direction;
        m_lastJoystickPosition = _direction;
        // Scaling by 4 and then clamping to length 1 makes any input of length 0.25 or more full
        // strength: 0.2 becomes 0.8, and 0.3 becomes 1.
        m_lastJoystickPosition *= 4f;
        if (m_lastJoystickPosition.sqrMagnitude > 1f) {
            m_lastJoystickPosition.Normalize();
        }
        
        if (rotate) {
            // The y input is negated before Atan2, so pushing straight up, (0, 1), gives a yaw of
            // -90 degrees; the 2D input then moves the character along world x and z.
            m_character.Look(new Vector3(0, Mathf.Atan2(-1 * m_lastJoystickPosition.y, m_lastJoystickPosition.x) *
                                            Mathf.Rad2Deg, 0));
        }
        if (move) {
            m_character.Move(new Vector3(m_lastJoystickPosition.x, 0, m_lastJoystickPosition.y));
        }
    }

    public void joystickReleased()
    {
        if (m_character != null) {
            m_character.Stop();
        }
        // lastJoystickDirection keeps its last value after a release.
        m_lastJoystickPosition = Vector2.zero;
    }
    
    // delete buttons from their global position
    public void disableController()
    {
        // Release is sent before the controls are removed so the character does not stay attacking
        // or moving.
        shootReleased();
        joystickReleased();

        m_enabled = false;

        if (m_joystickLeft != null) m_joystickLeft.disable();
        if (m_joystickRight != null) m_joystickRight.disable();
    }

    // enable the controller with its position w.r.t hero
    public void enableController()
    {
        // if already enabled, do nothing
        if (m_enabled) return;

        m_enabled = true;

        initialize();

        setIntoRightPlace();
    }

    public void lockMovement() 
    {
        if (m_joystickLeft != null) m_joystickLeft.lockControl();
    }
    
    public void unlockMovement()
    {
        if (m_joystickLeft != null) m_joystickLeft.unlockControl();
    }

    public void lockAttack()
    {
        if (m_joystickRight != null) m_joystickRight.lockControl();
    }
    
    public void unlockAttack()
    {
        if (m_joystickRight != null) m_joystickRight.unlockControl();
    }

    public void attentionMove()
    {
        if (m_joystickLeft != null) m_joystickLeft.startAttention();
    }
    
    public void attentionAttack()
    {
        if (m_joystickRight != null) m_joystickRight.startAttention();
    }

    public void hideAttack()
    {
        if (m_joystickRight != null) m_joystickRight.stopAttention();
    }
}
