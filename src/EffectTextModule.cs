/*
 * Shows short tweened texts in two ways: queued effect texts appear one at a time at a fixed
 * screen point, and score texts appear at once over a world position. handleEvent fills the queue
 * by priority, and Update takes at most one text from it every 0.38 s of real time. Score texts
 * skip the queue but must pass frame and distance limits. GameOver, ExitGame and CancelEffectTexts
 * empty the queue but leave texts already created alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectTextModule : AbstractModule
{
    FontEngine fontEngine;

    Queue<EffectTextPEventObject> textQueue;
    float nextTextTime;
    float nextTextAtWorldTime;

    int currentFrame;
    int spawnedAtCurrentFrame;

    Vector3 lastSpawnPos;

    private float positionTweenXMinDefault = 5;
    private float positionTweenYMinDefault = 40;

    private float minimumInterval = 0.38f;
    private float minimumIntervalAtWorld = -1;

    private int maxTextPerFrame = 4;

    private float minSqrDist = 1;

    Vector3 screenPosition = new Vector3(0, 100, 0);

    public void Start()
    {
        // Squared once here so tweenTextWorldPos can compare squared distances; 1 stays 1.
        minSqrDist = minSqrDist*minSqrDist;
        textQueue = new Queue<EffectTextPEventObject>();
        fontEngine = T2D.fontEngine;
        
        // Tier 1 devices take at most 2 score texts per frame instead of 4.
        if(TheDevice.performanceTier == 1)
        {
            maxTextPerFrame = 2;
            minimumIntervalAtWorld = -1;
        }
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.EffectText:
                EffectTextPEventObject effectText = (EffectTextPEventObject)thisEvent;
                // A text with priority above 1 keeps at most one queued text: the first one with a
                // higher priority, placed ahead of it. For example, queue [p1, p3, p1] plus p2
                // becomes [p3, p2], while [p1, p2] plus p2 becomes just the new p2. A text with
                // priority 1 or below is simply appended.
                if(effectText.queuePriority > 1)
                {
                    bool replaced = false;
                    foreach(EffectTextPEventObject item in textQueue)
                    {
                        if(item.queuePriority > effectText.queuePriority)
                        {
                            textQueue.Clear();
                            textQueue.Enqueue(item);
                            textQueue.Enqueue(effectText);
                            replaced = true;
                            // Leaving the loop right after the queue is rebuilt stops the
                            // enumerator from stepping on through a changed collection, which
                            // would throw.
                            break;
                        }
                    }
                    if(replaced) break;

                    textQueue.Clear();
                    textQueue.Enqueue(effectText);
                }
                else
                {
                    textQueue.Enqueue(effectText);
                }
                break;

            case PEvent.ScoreText:
                ScoreTextPEventObject scoreText = (ScoreTextPEventObject)thisEvent;
                tweenTextWorldPos(scoreText.position, scoreText.message, scoreText.fontColor, scoreText.fontSize, Vector3.zero, scoreText.xAlign, scoreText.yAlign, scoreText.style);
                break;

            case PEvent.GameOver:
            case PEvent.ExitGame:
            case PEvent.CancelEffectTexts:
                textQueue.Clear();
                break;
        }
    }

    public void Update()
    {
        // Real time is used, so the spacing holds even when the time scale changes. nextTextTime
        // moves only when a text is shown, so after an idle spell a new text appears on the next
        // frame.
        if (Time.realtimeSinceStartup >= nextTextTime)
        {
            if (textQueue.Count > 0)
            {
                EffectTextPEventObject effectText = textQueue.Dequeue();
                nextTextTime = Time.realtimeSinceStartup + minimumInterval;

                tweenText(effectText.message, effectText.fontColor, effectText.fontSize, screenPosition, effectText.xAlign, effectText.yAlign, effectText.style);
            }
        }
    }

    private void tweenText(string _text, FontColor _fontColor, float _fontSize, Vector3 _positionInitial, FAlign _xAlign = FAlign.LEFT, FAlign _yAlign = FAlign.TOP, EffectTextStyle _style = EffectTextStyle.Default)
    {
        float inX = 0.4f;
        float inY = 0.1f;

        float outT = 0.4f;
        float outX = 0.1f;

        Vector3 outScale = 1.3f * Vector3.one;

        float positionTweenX = positionTweenXMinDefault;
        float positionTweenY = positionTweenYMinDefault;

        // Bounce stretches the timings and raises the rise from 40 to 90 units.
        switch(_style)
        {
        case EffectTextStyle.Bounce:
            inX = 0.5f;
            inY = 0.4f;

            outT = inY;

            positionTweenY = 90;
            break;

        default:
            break;
        }
        
        Vector3 destination = _positionInitial + new Vector3(positionTweenX, positionTweenY, _positionInitial.z);


        // All three tweens below act on this one sprite id.
        int id = fontEngine.createString(_text, _positionInitial, _fontSize, _xAlign, _yAlign, _fontColor);

        fontEngine.m_spriteEngine.addTweenToSprite(id, TweenProperty.child_and_local_scale, TweenStyle.linear, outScale, Vector3.zero, outX, inX, true);
        
        fontEngine.m_spriteEngine.addTweenToSprite(id, TweenProperty.position, TweenStyle.linear, _positionInitial, destination, outT, 0);

        fontEngine.m_spriteEngine.addTweenToSprite(id, TweenProperty.child_and_local_scale, TweenStyle.out_elastic, Vector3.zero, outScale, inY, 0);
    }
    
    
    private void tweenTextWorldPos(Vector3 worldPos, string _text, FontColor _fontColor, float _fontSize, Vector3 _positionInitial, FAlign _xAlign = FAlign.LEFT, FAlign _yAlign = FAlign.TOP, EffectTextStyle _style = EffectTextStyle.Default)
    {
        Vector3 scale = 1.3f * Vector3.one;

        // A negative interval turns this check off. Otherwise, a text arriving within the interval
        // of the last accepted one is dropped.
        if(minimumIntervalAtWorld >= 0) {
            if(Time.time > nextTextAtWorldTime) {
                nextTextAtWorldTime = Time.time + minimumIntervalAtWorld;
            } else {
                return;
            }
        }

        if(maxTextPerFrame > 0) {
            // The first text in a new frame starts the count at one, so a frame takes at most
            // maxTextPerFrame texts.
            if(Time.frameCount == currentFrame) {
                if(spawnedAtCurrentFrame >= maxTextPerFrame) {
                    return;
                }
                spawnedAtCurrentFrame++;
            } else {
                currentFrame = Time.frameCount;
                spawnedAtCurrentFrame = 1;
            }
        }

        // Texts within 1 unit of the last accepted position are dropped. lastSpawnPos starts at
        // the origin, so a first text right there is dropped too. A text dropped here has already
        // been counted toward this frame's limit.
        if(minSqrDist > 0) {
            if(Vector3.SqrMagnitude(lastSpawnPos - worldPos) < minSqrDist) {
                return;
            }

            lastSpawnPos = worldPos;
        }

        // The world point is turned into screen pixels by the game camera, then back into UI space
        // by the UI camera, so the text sits over the object.
        Vector3 textPosition = GameCamera.cam.WorldToScreenPoint(worldPos);
        textPosition = Lantalin.uiCamera.ScreenToWorldPoint(textPosition);
        int id = fontEngine.createString(_text, textPosition, _fontSize, _xAlign, _yAlign, _fontColor);
        fontEngine.m_spriteEngine.addTweenToSprite(id, TweenProperty.child_and_local_scale, TweenStyle.linear, scale, Vector3.zero, 0.1f, 0.3f, true);
    }
}
