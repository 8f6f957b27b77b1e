/*
 * Adds on/off behaviour to T2DButton with two sprite frames and two events. toggle holds the
 * current state and starts true, which matches setEntity showing the on frame. Each release, or a
 * call to tapped, sends a general ButtonToggle event, then the event for the state held before the
 * press, plays a scale tween on the entity and flips the state through setToggle.
 */
using UnityEngine;

public class T2DToggleButton : T2DButton, T2DEntity
{
    private T2DSpriteFrame frameOn;
    private T2DSpriteFrame frameOff;
    private PEventObject pEventWhenOn;
    private PEventObject pEventWhenOff;
    private bool toggle = true;

    public void setEvents(PEventObject _pEventWhenOn, PEventObject _pEventWhenOff)
    {
        pEventWhenOn = _pEventWhenOn;
        pEventWhenOff = _pEventWhenOff;
    }

    // ********************************************************************
    //
    public void setEntity(T2DSpriteFrame _frameOn, T2DSpriteFrame _frameOff)
    {
        frameOn = _frameOn;
        frameOff = _frameOff;

        base.setEntity(_frameOn);
    }

    // ********************************************************************
    //
    public void setToggle(bool _isToggled)
    {
        if (_isToggled)      // button is already toggled when this is called
            spriteEngine.setSpriteFrame(buttonSpriteId, frameOn);
        else
            spriteEngine.setSpriteFrame(buttonSpriteId, frameOff);

        toggle = _isToggled;
    }

    // ********************************************************************
    //
    protected override void onButtonRelease()
    {
        Lantalin.dispatchEvent(new PEventObject(PEvent.ButtonToggle));
        // The event is chosen from the state before the flip below, so a press while on sends
        // pEventWhenOn and then shows frameOff; an event holding PEvent.None is skipped.
        if (toggle && pEventWhenOn.m_event != PEvent.None)
            Lantalin.dispatchEvent(pEventWhenOn);
        if (!toggle && pEventWhenOff.m_event != PEvent.None)
            Lantalin.dispatchEvent(pEventWhenOff);

		// Scales from the entity's current scale back to 1 over 0.25 s.
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_elastic,
					entityScale(), Vector3.one, 0.25f, 0f);

        setToggle(!toggle);
    }

    // ********************************************************************
    //
    public void tapped()
    {
        onButtonRelease();
    }
}
