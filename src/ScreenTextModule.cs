/*
 * Queues notification messages and shows them one at a time near the top of the screen.
 * SendNotification appends messages that carry a callback, and Update starts the next one whenever
 * readyForNextMessage is set. messageDisplayCoroutine clears that flag, replaces the old label
 * with the new one, runs the callback, keeps the text for three seconds and then scales it out.
 * ResetApplication drops the queue, the label and the running coroutines, and opens the queue
 * again.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScreenTextModule handles displayinbg however long messages on the screen
/// </summary>
public class ScreenTextModule : AbstractModule
{
    public const int SCREENSHOT_TRIGGERED_BY_NOTIFICATION = 2;

    private T2DString notificationString;
    private List<CallbackMessagePEventObject> messageList = new List<CallbackMessagePEventObject>();
    /// <summary>
    /// Cleared while a message is shown and set again at its end, so Update starts at most one
    /// display sequence at a time.
    /// </summary>
    private bool readyForNextMessage = true;

    public ScreenTextModule()
    { }

    public override void Awake()
    {
        base.Awake ();
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event) {
            case PEvent.SendNotification:
                CallbackMessagePEventObject message = null;
                // Events with this id that are not callback messages are ignored.
                if (thisEvent is CallbackMessagePEventObject) {
                    message = (CallbackMessagePEventObject)thisEvent;
                }
                if (message == null) {
                    return;
                }
                
                messageList.Add(message);
                break;
            case PEvent.ResetApplication:
                StopAllCoroutines();
                messageList.Clear();
                T2D.safeDestroy<T2DString>(ref notificationString);
                readyForNextMessage = true;
                break;
        }
    }

    private IEnumerator messageDisplayCoroutine(CallbackMessagePEventObject _message)
    {
        readyForNextMessage = false;

        //Hide previous message

        StartCoroutine (destroyMessage ());

        yield return new WaitForSeconds (0.25f);

        //Show new message
        displayMessage(_message.m_message);

        yield return new WaitForSeconds(0.5f);

        // The callback runs half a second after the text appears and is then cleared, so it cannot
        // run a second time.
        if(_message.callback != null)
        {
            _message.callback();
            _message.callback = null;
        }

        yield return new WaitForSeconds (3);

        //Hide current message
       
        StartCoroutine (destroyMessage ());
        
        // The extra quarter second is waited only when the queue is empty; otherwise the next
        // message starts at once.
        if(messageList.Count <= 0)
        {
            yield return new WaitForSeconds (0.25f);
        }

        readyForNextMessage = true;
    }

    public void Update()
    {
        int listCount = messageList.Count;
        if(readyForNextMessage && listCount > 0)
        {
            CallbackMessagePEventObject message = messageList[0];
            StartCoroutine(messageDisplayCoroutine(message));    //Takes the preference from list
            message = null;
            // The coroutine already holds the message, so the head of the queue can be removed
            // straight away.
            messageList.RemoveAt(0);
        }
    }

    private void displayMessage(string _notification)
    {
        T2D.safeDestroy<T2DString>(ref notificationString);
        // Placed 75 units below the top screen edge, with the screen height converted by the
        // inverse scale factor.
        notificationString = T2D.createString<T2DString>(_notification,
                                                      new Vector3(0, Screen.height * 0.5f * Lantalin.screenInverseScaleFactor - 75, 0),
                                                      0.6f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold, 70);
        notificationString.scaleIn();
    }

    /// <summary>
    /// Does nothing when no label exists; otherwise it scales the label out and destroys it after
    /// 0.25 seconds.
    /// </summary>
    private IEnumerator destroyMessage()
    {
        if(notificationString != null)
        {
            notificationString.scaleOut();
            yield return new WaitForSeconds(0.25f);
            T2D.safeDestroy<T2DString>(ref notificationString);
        }
    }
}
