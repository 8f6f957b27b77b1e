/*
 * Shows queued messages one at a time in a single slot near the top of the screen, swapping them
 * with a logo sprite on the menu. handleEvent queues incoming notifications and opens or closes
 * the slot as screens change, Update takes the head of the queue whenever the slot is free, and
 * notificationCoroutine runs the timed show, callback, optional screenshot and hide before freeing
 * the slot again. notificationSlotFree is the shared gate: coroutines set it, and
 * StopAllCoroutines plus closeNotificationSlot shut it so nothing starts off-menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NotificationsModule : AbstractModule
{
    public const int SCREENSHOT_TRIGGERED_BY_NOTIFICATION = 2;
    
    private T2DSprite logoEntity;
    private T2DString notificationString;
    /// <summary>
    /// Update only dequeues while this is true; it is false from construction until
    /// openNotificationSlot runs.
    /// </summary>
    private bool notificationSlotFree;

    private List<NotificationPEventObject> notificationList = new List<NotificationPEventObject>();
    /// <summary>
    /// Queue position of the most recent screenshot-capable notification, or negative when none is
    /// pending; Update counts it down by one per dequeue so it reaches 0 exactly when that entry is
    /// taken.
    /// </summary>
    private int lastScreenShottableNotificationIndex = -1;
    private bool canTriggerScreenShot;
    private int fanfareParameter;
    
    public override void Awake()
    {
        base.Awake();
        updateScreenShotTriggeringPermission();
    }


    public override void handleEvent(PEventObject thisEvent)
    {
        switch( thisEvent.m_event )
        {

        // Stopping every coroutine first cancels any half-run notification or logo animation
        // before the logo and slot are rebuilt.
        case PEvent.EnterMenu:
        case PEvent.CloseRewardLottery:
            StopAllCoroutines();
            StartCoroutine(createLogo());
            updateScreenShotTriggeringPermission();
            StartCoroutine(openNotificationSlot());
            break;

        case PEvent.ScreenSwitched:

            IntPEventObject screen_switched = (IntPEventObject)thisEvent;

            // Values -1 and 1 both tear down the logo and notification; 0 rebuilds them only when
            // no logo exists, so repeated 0 switches don't stack logos.
            if( screen_switched.m_int == -1 )
            {
                StopAllCoroutines();
                StartCoroutine(destroyLogo());
                StartCoroutine(destroyNotification());
                closeNotificationSlot();
            }
            else if(screen_switched.m_int == 1)
            {
                StopAllCoroutines();
                StartCoroutine(destroyLogo());
                StartCoroutine(destroyNotification());
                closeNotificationSlot();
            }
            else if( screen_switched.m_int == 0 && logoEntity == null )
            {
                StartCoroutine(createLogo());
                StartCoroutine(openNotificationSlot());
            }

            break;

        // closeNotificationSlot is needed here because StopAllCoroutines may have cancelled a
        // coroutine that would otherwise have reopened the slot.
        case PEvent.ExitMenu:
        case PEvent.OpenCoinGuyAdvert:
            StopAllCoroutines();
            StartCoroutine(destroyLogo());
            StartCoroutine(destroyNotification());
            closeNotificationSlot();
            break;

        case PEvent.EnterGame:
            fanfareParameter = 0;
            break;

        case PEvent.SendNotification:

            NotificationPEventObject notification = null;

            // Plain message events are wrapped into a notification so the queue holds one type;
            // any other event type here fails the cast and throws.
            if( thisEvent is NotificationPEventObject )
            {
                notification = (NotificationPEventObject)thisEvent;
            }
            else
            {
                MessagePEventObject messageAsNotification = (MessagePEventObject)thisEvent;

                notification = new NotificationPEventObject(thisEvent.m_event,
                                                            messageAsNotification.m_message);
            }

            if( notification == null )
            {
                break;
            }

            notificationList.Add(notification);
            
            // Only genuine notification objects can request a screenshot; wrapped messages never
            // move the index.
            if( (thisEvent is NotificationPEventObject) && notification.isScreenShottable )
            {
                lastScreenShottableNotificationIndex = notificationList.Count - 1;
            }

            break;
            
        // Any screenshot trigger clears permission, so later notifications can't fire another
        // until the menu is entered again and updateScreenShotTriggeringPermission recomputes it.
        case PEvent.ScreenShotTrigger:
            canTriggerScreenShot = false;
            break;
            
        case PEvent.FanfareParameter:
            IntPEventObject fanfareParam = (IntPEventObject)thisEvent;
            fanfareParameter = fanfareParam.m_int;
            break;
            
        case PEvent.ResetApplication:
            StopAllCoroutines();
            notificationList.Clear();
            break;
        }
    }

    private IEnumerator openNotificationSlot()
    {
        // The half-second delay lets the logo's 0.25 s creation delay and any fade-outs finish
        // before Update may start a notification.
        yield return new WaitForSeconds(0.5f);

        notificationSlotFree = true;
    }

    private void closeNotificationSlot()
    {
        notificationSlotFree = false;
    }

    private IEnumerator notificationCoroutine(NotificationPEventObject _notification, 
                                              bool _isLastScreenShotRequestingNotification = false)
    {
        // Set before the first yield, so it takes effect during the StartCoroutine call in Update
        // and blocks a second dequeue on the next frame.
        notificationSlotFree = false;

        //Show the notification for a bit.

        StartCoroutine(destroyLogo());
        StartCoroutine(destroyNotification());

        yield return new WaitForSeconds(0.25f);

        createNotification(_notification.m_message);
        
        yield return new WaitForSeconds(0.5f);
        
        //Tell possible listeners that the notification is shown.
        
        if( _notification.callback != null )
        {
            _notification.callback();
        }

        yield return new WaitForSeconds(0.5f);
        
        //Take a screenshot

        if( canTriggerScreenShot && _isLastScreenShotRequestingNotification )
        {
            Lantalin.dispatchEvent(new IntPEventObject(PEvent.ScreenShotTrigger, 
                                                        SCREENSHOT_TRIGGERED_BY_NOTIFICATION));
        }

        // Timeline from start: old items fade for 0.25 s, text appears, callback at 0.75 s,
        // screenshot at 1.25 s, hide begins at 4.25 s.
        yield return new WaitForSeconds(3.0f);

        StartCoroutine(destroyNotification());

        // The logo returns only when the queue is empty, otherwise the next notification follows
        // straight after.
        if( notificationList.Count <= 0 )
        {
            StartCoroutine(createLogo());
            yield return new WaitForSeconds(0.25f);
        }

        notificationSlotFree = true;
    }

    public void Update()
    {
        int numNotifications = notificationList.Count;

        if( numNotifications <= 0 || !notificationSlotFree )
        {
            return;
        }

        // Entries are handled first-in first-out; the cast is safe because SendNotification stores
        // only NotificationPEventObject.
        PEventObject notification = notificationList[0];

        if( lastScreenShottableNotificationIndex == 0 )
        {
            StartCoroutine(notificationCoroutine((NotificationPEventObject)notification, true));
        }
        else
        {
            StartCoroutine(notificationCoroutine((NotificationPEventObject)notification, false));
        }
        
        notification = null;

        // Example: queue [A, B(screenshot), C] with index 1 gives A false and index 0, then B true
        // and index -1, then C false and index -2.
        notificationList.RemoveAt(0);

        //this way the condition lastScreenShottableNotificationIndex == 0 becomes true once the 
        //last screenshottable check is about to be reached.
        lastScreenShottableNotificationIndex--;
    }

    private void updateScreenShotTriggeringPermission()
    {
        bool mustBeEditor = false;

        // Permission is granted only when mustBeEditor holds and the last fanfare parameter is not
        // 5; EnterGame resets that parameter to 0.
        bool isFivePointy = fanfareParameter == 5;
        canTriggerScreenShot = mustBeEditor && !isFivePointy;
    }


    private IEnumerator createLogo()
    {
        yield return new WaitForSeconds(0.25f);

        // Any existing logo is removed first so overlapping calls leave a single sprite.
        T2D.safeDestroy(ref logoEntity);
        T2DSpriteFrame frame = T2DSpriteFrames.getFrame((int)SpriteIndexes.Logo);
        logoEntity = T2D.createSprite(frame, new Vector3(0, Camera.main.orthographicSize - 110, 0), 0, 10);

        // Wide screens get a smaller logo: 1920/1080 is about 1.78, above 1.6, so scale 0.45;
        // 1024/768 is about 1.33, so 0.6.
        if( (float)Screen.width / Screen.height > 1.6 )
        {
            logoEntity.setFullScale(Vector3.one * 0.45f);
        }
        else
        {
            logoEntity.setFullScale(Vector3.one * 0.6f);
        }

        logoEntity.scaleIn();    
    }

    private IEnumerator destroyLogo()
    {
        if( logoEntity != null )
        {
            logoEntity.scaleOut();

            yield return new WaitForSeconds(0.25f);

            T2D.safeDestroy(ref logoEntity);
        }
    }

    private void createNotification(string _notification)
    {
        T2D.safeDestroy(ref notificationString);


        notificationString = 
            T2D.createString(_notification, 
                             new Vector3(0, 
                                         (Screen.height * 0.5f * Lantalin.screenInverseScaleFactor) - 75, 0), 
                                         0.6f, 
                                         FAlign.CENTER, 
                                         FAlign.CENTER, 
                                         FontColor.Gold, 70f);
        notificationString.scaleIn();
    }

    private IEnumerator destroyNotification()
    {
        // Does nothing when no text exists; otherwise it waits for the 0.25 s scale-out before
        // destroying it.
        if( notificationString != null )
        {
            notificationString.scaleOut();

            yield return new WaitForSeconds(0.25f);

            T2D.safeDestroy(ref notificationString);
        }
    }
}
