/*
 * Wraps one string drawn by the font engine as a Unity component. It keeps the text, position,
 * size, alignments and font color so the string can be rebuilt, and it animates the string through
 * sprite-engine tweens on the current stringID. createString adds the component to the shared
 * Lantalin game object and calls createEntity, which asks the font engine for a new string ID.
 * Changing the text removes the old string and creates a new one, so the ID changes and any
 * running tweens are dropped. Timed effects run as coroutines, and destroy and OnDestroy stop
 * these before the string is removed.
 */
using UnityEngine;

public class T2DString : MonoBehaviour, T2DEntity
{
	protected string text;
    protected float size;
    protected Color color;
    protected FAlign xAlignment;
    protected FAlign yAlignment;
    protected FontColor fontColor;

    /// <summary>
    /// A value of -1 means no font-engine string exists; removeEntity, destroy and OnDestroy check
    /// it, and every sprite-engine call here passes it as the sprite ID.
    /// </summary>
    protected int stringID = -1;
    /// <summary>
    /// Only createEntity and setPosition update this; position tweens leave it unchanged, so
    /// slideWaitSlide and tweenOutScreen start from the last value that was set, not from where a
    /// tween left the string.
    /// </summary>
    public Vector3 position { get; protected set; }

    /// <summary>
    /// Durations for fadeIn and fadeOut, which fadeThroughStringsCoroutine also waits on;
    /// setTweenTimes changes both.
    /// </summary>
    protected float tweenInTime = 0.2f;
    protected float tweenOutTime = 0.2f;

    protected Transform parent3dTemp;

    // ********************************************************************

    protected FontEngine fontEngine { get; private set; }

    protected SpriteEngine spriteEngine { get; private set; }

    // ********************************************************************
	//
    public void Awake()
    {
        // Unity calls Awake inside AddComponent on an active object, so both engines are set
        // before createString's call to createEntity uses them.
        fontEngine = T2D.fontEngine;
        spriteEngine = fontEngine.m_spriteEngine;
    }

    // ********************************************************************
	//
	public static T createString<T>(string _text, Vector3 _position, float _size,
                FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor = FontColor.None) where T : T2DString
    {
        // Every string is a component on the one shared Lantalin game object, so many strings live
        // side by side there and each removes only itself in destroy.
        T s = Lantalin.gameObjectInstance.AddComponent<T>();

        s.createEntity(_text, _position, _size, _xAlignment, _yAlignment, _fontColor);
        return s;
    }

    public static T2DString createString(string _text, Vector3 _position, float _size,
                FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor = FontColor.None)
    {
        // Non-generic shortcut that creates a plain T2DString.
        return createString<T2DString>(_text, _position, _size, _xAlignment, _yAlignment, _fontColor);
    }

    // ********************************************************************
	//
    public void createEntity(string _text, Vector3 _position, float _size,
                FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor)
    {
        // The fields are stored before the string is made so that renewEntity can later rebuild
        // the same string with new text.
        text = _text;
        position = _position;
        size = _size;
        xAlignment = _xAlignment;
        yAlignment = _yAlignment;
        fontColor = _fontColor;

        stringID = fontEngine.createString(_text, _position, _size, _xAlignment, _yAlignment, _fontColor);
    }

    // ********************************************************************
    //
    private void renewEntity()
    {
        // Removing first drops the old string and its tweens; the new string gets a fresh ID built
        // from the stored text, position, size, alignments and fontColor.
        removeEntity();

        stringID = fontEngine.createString(text,  position, size, xAlignment, yAlignment, fontColor);
    }

    // ********************************************************************
    //
    public void setPosition(Vector3 _position)
    {
        // Keeps the stored position in step, so later rebuilds and position tweens start from
        // here.
        position = _position;

        spriteEngine.setSpritePosition(stringID, _position, false);
    }

    // ********************************************************************
    //
    public Vector3 getPosition()
    {
        return position;
    }

    // ********************************************************************
    //
    public int getWidth()
    {
        int width = 0;

        if (text != null)
        {
            // Width is estimated from a fixed per-character width of 51 scaled by size, not
            // measured. For "abc" at size 0.5 this is 3 * 51 * 0.5 = 76.5, truncated to 76; null
            // text gives 0.
            width = (int)(text.Length * 51 * size);
        }
        
        return width;
    }

    // ********************************************************************
    //
    public int getHeight()
    {
        // Height is also fixed: 58 scaled by size and truncated, so size 0.5 gives 29.
        return (int)(size * 58f);
    }

    // ********************************************************************
    //
    public void setText(string _newText)
    {
        text = _newText;

        // The whole string is rebuilt, so set the text before starting any tweens that should run
        // on the new string.
        renewEntity();
    }

    // ********************************************************************
    //
    public string getText()
    {
        return text;
    }

    // ********************************************************************
    //
    public void setTweenTimes(float _tweenInTime, float _tweenOutTime)
    {
        tweenInTime = _tweenInTime;
        tweenOutTime = _tweenOutTime;
    }

    // ********************************************************************
    //
    public void setColor(Color _newColor)
    {
        color = _newColor;
        spriteEngine.setSpriteColor(stringID, _newColor, false);
    }

    // ********************************************************************
    //
    public virtual void scaleIn()
    {
        // Clears this string's tweens, then scales it from zero to full size over 1 s with an
        // elastic ease and no delay.
        spriteEngine.removeTweens(stringID);

        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale,
                                        TweenStyle.out_elastic, Vector3.zero, Vector3.one,
                                        1.0f, 0.0f);
    }

    // ********************************************************************
    //
    public virtual void scaleOut()
    {
        // Same clearing step, then a shrink from full size to zero over 0.25 s.
        spriteEngine.removeTweens(stringID);

        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale,
                                        TweenStyle.in_out_cubic, Vector3.one, Vector3.zero,
                                        0.25f, 0.0f);
    }

    // ********************************************************************
    //
    public virtual void tweenIn()
    {
        // A shorter, linear form of scaleIn: 0.1 s from zero to full size.
        spriteEngine.removeTweens(stringID);

        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale,
                TweenStyle.linear, Vector3.zero, Vector3.one,
                0.1f, 0f);
    }

    // ********************************************************************
    //
    public void fadeIn(float _delay = 0f)
    {
        // Alpha goes from 0 to 1 over tweenInTime; existing tweens are not cleared, so this can
        // run alongside a scale or position tween.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, Vector3.one, tweenInTime, _delay);
    }

    // ********************************************************************
    //
    public void fadeOut(float _delay = 0f)
    {
        // Reverse of fadeIn, over tweenOutTime.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear, Vector3.one, Vector3.zero, tweenOutTime, _delay);
    }

    // ********************************************************************
    //
    public void fadeThroughStrings(string[] _strings)
    {
        // Runs as a coroutine on this component, so destroy and OnDestroy stop it.
        StartCoroutine(fadeThroughStringsCoroutine(_strings));
    }

    // ********************************************************************
    //
    System.Collections.IEnumerator fadeThroughStringsCoroutine(string[] _strings)
    {
        // A null or empty array ends the coroutine without touching the current text.
        if (_strings == null || _strings.Length < 1)
            yield break;

        int count = _strings.Length;

        for (int i = 0; i < count; i++)
        {
            if (i == 0)
            {
                // The first fade starts at once; each later string stays visible for 0.8 s before
                // it fades.
                fadeOut(0f);
            }
            else
            {
                fadeOut(0.8f);
            }
            // Extra 0.5 seconds after the fade out's delay and length lets it finish before the
            // text is swapped, because setText rebuilds the sprites.
            yield return new WaitForSeconds((i == 0 ? 0f : 0.8f) + tweenOutTime + 0.5f);
            // With both tween times at 0.2, the first swap comes 0.7 s after the call, and each
            // later swap comes 1.7 s after the previous one (a 0.2 fade-in wait, then 0.8 + 0.2 +
            // 0.5).
            setText(_strings[i]);
            fadeIn();
            // Waiting out the fade-in keeps the next fadeOut from overlapping it; after the last
            // string the coroutine ends with that string shown.
            yield return new WaitForSeconds(tweenInTime);
        }
    }

    // ********************************************************************
    //
    public void slideWaitSlide(TweenStyle _tweenStyle, Vector3 _waitPosition, Vector3 _endPosition, float _singleMoveDuration, float _waitTime)
    {
        // Clears earlier tweens, then adds the return slide first and the outward slide second;
        // both are queued at once and their delays set the order.
        spriteEngine.removeTweens(stringID);

        // The return slide from _waitPosition to _endPosition waits _waitTime +
        // _singleMoveDuration, so it starts after the outward slide and the hold are over: with a
        // 0.5 s move and a 1 s wait it begins at 1.5 s.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.position, _tweenStyle, _waitPosition, _endPosition, _singleMoveDuration, _waitTime + _singleMoveDuration);
        // The outward slide starts from the stored position, which position tweens never update.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.position, _tweenStyle, position, _waitPosition, _singleMoveDuration, 0f);
    }

    // ********************************************************************
    //
    public void tweenPosition(TweenStyle _tweenStyle, Vector3 _startPosition, Vector3 _endPosition, float _duration, float _delay = 0f)
    {
        // Adds to existing tweens without clearing them; the stored position is left unchanged.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.position, _tweenStyle, _startPosition, _endPosition, _duration, _delay);
    }

    // ********************************************************************
    //
    public void rollUpBounce(float _delay = 0f)
    {
        // Shrinks from twice full size to 1.1 over 0.2 s and stays at 1.1, not 1.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.in_out_quad, new Vector3(2f, 2f, 2f),
                                        new Vector3(1.1f, 1.1f, 1.1f), 0.2f, _delay);
    }

    // ********************************************************************
    //
    public void bounceOnce(float _delay = 0f)
    {
        StartCoroutine(bounceOnceCoroutine(_delay));
    }

    // ********************************************************************
    //
    System.Collections.IEnumerator bounceOnceCoroutine(float _delay)
    {
        float bounceDurationIn = 0.2f;
        float bounceDurationOut = 0.2f;
        Vector3 bounceStartSize = Vector3.one;
        Vector3 bounceEndSize = Vector3.one * 1.5f;

        // Grows from 1 to 1.5 over 0.2 s after _delay.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.ease_out_back, bounceStartSize, bounceEndSize, bounceDurationIn, _delay);

        // Waiting 0.5 s past _delay keeps the string at 1.5 for about 0.3 s after the grow ends.
        yield return new WaitForSeconds(0.5f + _delay);

        // Shrinks back to 1 over 0.2 s after a 0.01 s delay.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.ease_in_back, bounceEndSize, bounceStartSize, bounceDurationOut, 0.01f);
    }

    // ********************************************************************
    //
    public void bounceOnceFast(float _delay = 0f)
    {
        float bounceDurationIn = 0.075f;
        float bounceDurationOut = 0.075f;
        Vector3 bounceStartSize = Vector3.one;
        Vector3 bounceEndSize = Vector3.one * 1.2f;

        // The shrink-back tween is added first but delayed by 0.075 s plus _delay, which is the
        // length of the grow tween below, so it starts as the grow ends; the whole bounce lasts
        // 0.15 s after _delay.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.linear, bounceEndSize, bounceStartSize,
                                        bounceDurationOut, bounceDurationOut + _delay);

        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.linear, bounceStartSize, bounceEndSize,
                                        bounceDurationIn, 0f + _delay);
    }

    // ********************************************************************
    //
    public void slamInScreen()
    {
        // The bounce is delayed 0.15 s, the length of the slam below, so the string lands at size
        // 1 and then bounces to 1.2 and back by 0.3 s.
        bounceOnceFast(0.15f);

        // Fades in over 0.05 s while the slam starts from ten times full size; earlier tweens are
        // not cleared.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, Vector3.one, 0.05f, 0f);

        float bounceDurationIn = 0.15f;
        Vector3 bounceStartSize = Vector3.one * 10.0f;
        Vector3 bounceEndSize = Vector3.one;

        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.in_out_cubic, bounceStartSize, bounceEndSize, bounceDurationIn, 0f);
    }

    // ********************************************************************
    //
    public void slamInScreenSmall()
    {
        float bounceDurationIn = 0.15f;
        Vector3 bounceStartSize = Vector3.one * 1.5f;
        Vector3 bounceEndSize = Vector3.one;

        // A milder slam from 1.5 to 1 over 0.15 s, with no bounce or fade.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.in_out_cubic, bounceStartSize, bounceEndSize, bounceDurationIn, 0f);
    }


    // ********************************************************************
    //
    public void tweenToScreen(float _duration)
    {
        Vector3 startPos = position;
        // Only x changes: the start is the screen width scaled by
        // Lantalin.screenInverseScaleFactor, and the string slides from there back to its stored
        // position.
        startPos.x = Screen.width * Lantalin.screenInverseScaleFactor;

        tweenPosition(TweenStyle.ease_out_back, startPos, getPosition(), _duration);
    }

    // ********************************************************************
    //
    public void tweenOutScreen(float _duration)
    {
        Vector3 endPos = position;
        // Slides from the stored position to the negative scaled screen width on x; the stored
        // position keeps its old value.
        endPos.x = -Screen.width * Lantalin.screenInverseScaleFactor;

        tweenPosition(TweenStyle.ease_out_back, position, endPos, _duration);
    }

    // ********************************************************************
    //
    public void tweenAnnouncementAndRemoval(Vector3 _position, float _showTextDuration = 0.75f)
    {
        // The string destroys itself at the end of this sequence.
        StartCoroutine(announcementAndRemovalCoroutine(_position, _showTextDuration));
    }

    // ********************************************************************
    //
    System.Collections.IEnumerator announcementAndRemovalCoroutine(Vector3 _position, float _showTextDuration)
    {
        float tweenInDuration = 0.15f;
        // The string rises 100 units from below into _position while fading in over 0.15 s.
        float tweenInMoveDistance = 100;
        float tweenOutDuration = 0.075f;
        float tweenOutMoveDistance = 80.0f;

        spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, Vector3.one, tweenInDuration, 0);
        spriteEngine.addTweenToSprite(stringID, TweenProperty.position, TweenStyle.out_quad, _position + new Vector3(0, -tweenInMoveDistance, 0), _position, tweenInDuration, 0);

        // The hold is counted from the start of the tween-in, so _showTextDuration includes its
        // 0.15 s.
        yield return new WaitForSeconds(_showTextDuration);

        // Clearing here ends any tween still running before the exit tweens are added.
        spriteEngine.removeTweens(stringID);

        spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear, Vector3.one, Vector3.zero, tweenOutDuration, 0);
        // Moves 80 units up and fades out; the move runs 0.025 s longer than the fade, and the
        // wait below covers the longer one before destroy removes the string and this component.
        spriteEngine.addTweenToSprite(stringID, TweenProperty.position, TweenStyle.out_quad, _position, _position + new Vector3(0, tweenOutMoveDistance, 0), tweenOutDuration + 0.025f, 0);

        yield return new WaitForSeconds(tweenOutDuration + 0.025f);
        destroy();
    }

    // ********************************************************************
    //
    public void rollNumber(long _lowNumber, long _highNumber, long _iterativeAddition, string _prefix = "", bool _bounce = false, PEvent _pEvent = PEvent.None)
    {
		// The sign of _iterativeAddition picks the direction. Zero or positive counts up from
		// _lowNumber to _highNumber; negative counts down from _highNumber to _lowNumber. For 0 to
		// 100 with step 30, the text shows 30, 60, 90, 100, each 0.025 s apart.
		if (_iterativeAddition >= 0)
        {
            StartCoroutine(rollUpNumberCoroutine(_lowNumber, _highNumber, _iterativeAddition, _prefix, _bounce, _pEvent));
        }
        else
        {
            StartCoroutine(rollDownNumberCoroutine(_highNumber, _lowNumber, _iterativeAddition, _prefix, _bounce, _pEvent));
        }
    }

    // ********************************************************************
    //
    System.Collections.IEnumerator rollUpNumberCoroutine(long _fromNumber, long _toNumber, long _iterativeAddition, string _prefix, bool _bounce, PEvent _pEvent)
    {
        // An empty or reversed range dispatches the event at once and leaves the text unchanged;
        // _pEvent is dispatched even when it is PEvent.None.
        if (_toNumber <= _fromNumber)
        {
            Lantalin.dispatchEvent(new PEventObject(_pEvent));
            yield break;
        }

        for (long i = _fromNumber; i < _toNumber; )
        {
            // A step of 0, as a change smaller than the caller's divisor gives, still moves by 1.
            i += (_iterativeAddition > 0) ? _iterativeAddition : 1;
            if (i >= _toNumber)
            {
                // Clamping makes the last value shown exactly _toNumber, even when the step
                // overshoots it.
                i = _toNumber;
            }
            // Each step rebuilds the string through setText, so tweens started on it before or
            // during the roll are removed.
            setText(_prefix + i.ToString());
            yield return new WaitForSeconds(0.025f);
        }
        

        if (_bounce)
        {
            bounceOnceFast();
        }

        // The event goes out after the final value; the optional fast bounce has only been started
        // and runs on after the dispatch.
        Lantalin.dispatchEvent(new PEventObject(_pEvent));
    }

    // ********************************************************************
    //
    System.Collections.IEnumerator rollDownNumberCoroutine(long _fromNumber, long _toNumber, long _iterativeAddition, string _prefix, bool _bounce, PEvent _pEvent)
    {
        // Mirror of the count-up with a negative step; rollNumber only calls this with
        // _iterativeAddition below zero, so i always falls.
        if (_toNumber >= _fromNumber)
        {
            Lantalin.dispatchEvent(new PEventObject(_pEvent));
            yield break;
        }
        
        for (long i = _fromNumber; i > _toNumber; )
        {
            // Counting 100 down to 0 with step -30 shows 70, 40, 10, 0.
            i += _iterativeAddition;
            if (i <= _toNumber)
            {
                i = _toNumber;
            }
            setText(_prefix + i.ToString());
            yield return new WaitForSeconds(0.025f);
        }

        if (_bounce)
        {
            bounceOnceFast();
        }

        Lantalin.dispatchEvent(new PEventObject(_pEvent));
    }

    // ********************************************************************
    //
    private void removeEntity()
    {
        // The -1 check makes a second call do nothing; resetting to -1 afterwards marks the string
        // as gone.
        if (stringID != -1)
        {
            spriteEngine.removeTweens(stringID);
            fontEngine.removeStringWithAnchor(stringID);
            stringID = -1;
        }
    }

    // ********************************************************************
    // T2DEntity Implementation
    // ********************************************************************
    //
    public void destroy()
    {
        // Clearing the text makes getWidth return 0 from here on.
        text = null;

        // Stopping coroutines and destroying the component happen only while a string exists; with
        // stringID at -1 the component stays.
        if (stringID != -1)
        {
            // Coroutines are stopped before removal so that none of them uses the removed ID
            // afterwards.
            StopAllCoroutines();
            removeEntity();
            // This removes only this component, not the shared game object; Unity then calls
            // OnDestroy, where stringID is already -1.
            Destroy(this);
        }
    }

    // The gameObject is destroyed by Unity (for example, when changing screen levels)
    // this will stop all the coroutines within this string
    // (mainly because of external destroying of these objects)
    public void OnDestroy()
    {
        StopAllCoroutines();

        if (stringID != -1)
        {
            removeEntity();
        }
    }
}
