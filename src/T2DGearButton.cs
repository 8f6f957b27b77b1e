/*
 * Event button with optional text labels above and below it and a selected or deselected look. It
 * reports a release through the selected event before the base release dispatch. The setEntity
 * overrides record the sprite size first, so later sprite swaps and label placement reuse it.
 */
using System;
using UnityEngine;

public class T2DGearButton : T2DEventButton
{
    T2DString myLabel;
    T2DString prizeLabel;
    int spriteHeight = 100;
    int spriteWidth = 100;

    public event Action<T2DGearButton> selected;


    public override void Awake ()
    {
        base.Awake ();
    }
    public void setLabel ( string _label )
    {
        T2D.safeDestroy <T2DString>( ref myLabel );

        Vector3 labelPosition = position;
        // The label sits 0.7 sprite heights above the button: height 100 at y 0 gives y 70. The
        // old label is destroyed first, so repeated calls leave only one.
        labelPosition.y += spriteHeight * 0.7f;

        myLabel = T2D.createString<T2DString>( _label, labelPosition, .3f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold );
    }
    public void setPrizeLabel ( string _label )
    {
        T2D.safeDestroy <T2DString>( ref prizeLabel );

        Vector3 labelPosition = position;
        // The prize label sits 0.2 sprite heights below centre, which is -20 for a height of 100.
        labelPosition.y -= spriteHeight * 0.2f;

        prizeLabel = T2D.createString<T2DString>( _label, labelPosition, .3f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold );
    }

    public override void setPosition ( Vector3 _position )
    {
        base.setPosition( _position );

        // On later moves the labels follow the button, offset by half the frame height instead.
        if ( myLabel != null )
        {
            Vector3 newPosition = position;
            newPosition.y += this.frame.height / 2;
            myLabel.setPosition( newPosition );
        }
        if ( prizeLabel != null )
        {
            Vector3 newPosition = position;
            newPosition.y -= this.frame.height / 2;
            prizeLabel.setPosition( newPosition );
        }
    }

    public override void setEntity ( T2DSpriteFrame _frame )
    {
        this.spriteHeight = _frame.height;
        this.spriteWidth = _frame.width;

        base.setEntity( _frame );
    }
    public override void setEntity(T2DSpriteFrame _frame , int _height , int  _width)
    {
        this.spriteHeight = _height;
        this.spriteWidth = _width;

        base.setEntity( _frame , _height, _width );
    }
    public void setSelected() {
        // Selecting swaps to frame 17 at the stored size and scales to 1.2; deselect swaps to
        // frame 22 at scale 1.
        switchSprite( 17 , spriteWidth, spriteHeight );
        setScale( new Vector3( 1.2f, 1.2f, 1.2f ) );
    }
    public void deselect() {
        switchSprite( 22 , spriteWidth , spriteHeight );
        setScale( Vector3.one );
    }
    protected override void onButtonRelease()
    {
        if ( selected != null )
            selected( this );

        base.onButtonRelease();
    }

    public override void destroy ()
    {
        T2D.safeDestroy <T2DString>( ref myLabel );
        T2D.safeDestroy <T2DString>( ref prizeLabel );

        base.destroy ();
    }

    public int getWidth() {
        return spriteWidth;
    }
}
