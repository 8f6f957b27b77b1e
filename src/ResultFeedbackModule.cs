/*
 * Shows a short random word of feedback after each Fanfare event, chosen from a list that matches
 * the event's integer parameter. The word appears after a quarter-second wait inside a coroutine.
 * That lets ExitMenu cancel a word that has not appeared yet and destroy one that has. Words
 * appear as silver text at (0, -350), scale 0.75, with a single bounce.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

public class ResultFeedbackModule : AbstractModule {

    private T2DString feedbackUIText;
	
    /// <summary>
    /// Each list is picked from uniformly, and its length is read at pick time, so words can be
    /// added or removed without other changes.
    /// </summary>
    private string[] basicFeedback = new string[] {"good", "nice", "cool", "not bad", "alright", "okay", "neat", "solid", "standard", "ookoo", "ei paha"};
    private string[] badFeedback = new string[] {"weak", "poor", "oh no", "try harder", "hmmm", "d'oh", "come on", "heikkoo", "jaa", "no joo"};
    private string[] closeFeedback = new string[] {"close", "almost", "cool", "oh", "so close", "nearly", "not far", "close call", "melkein", "polttaa"};
    private string[] highscoreFeedback = new string[] {"great", "amazing", "ace", "super", "awesome", "fantastic", "dynamite", "perfect", "superb", "champion", "excellent", "yeah", "unreal", "whiz", "ihq"};
    private string[] coinFeedback = new string[] {"ka-ching", "high roller", "coins", "wicked", "money", "cash", "banker", "ding ding"};
    
	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event) {
            case PEvent.ExitMenu: {
				//cancel text that is going to appear
				this.StopAllCoroutines();
				hide();
				break;
            }
			case PEvent.Fanfare: {
                IntPEventObject intEvent = thisEvent as IntPEventObject;
				this.StartCoroutine(show(intEvent.m_int));
				break;
            }
		}	
	}

	private IEnumerator show(int fanfareParameter) {
		yield return new WaitForSeconds(0.25f);
       	
		//fanfare parameter 0-5
       	string feedback = "Bark";
       	switch(fanfareParameter) {
       		case 0 : {
       			// The int overload of Random.Range excludes its upper bound, so the index is
       			// always within the list.
       			feedback = basicFeedback[UnityEngine.Random.Range(0, basicFeedback.Length)];
       			break;
       		}
       		case 1 : {
       			feedback = badFeedback[UnityEngine.Random.Range(0, badFeedback.Length)];
       			break;
       		}
       		case 2 : {
       			feedback = closeFeedback[UnityEngine.Random.Range(0, closeFeedback.Length)];
       			break;
       		}
       		case 3 : {
       			feedback = coinFeedback[UnityEngine.Random.Range(0, coinFeedback.Length)];
       			break;
       		}
       		// Parameter 4 shows fixed text instead of a random pick.
       		case 4 : {
       			feedback = "level up";
       			break;
       		}
       		case 5 : {
       			feedback = highscoreFeedback[UnityEngine.Random.Range(0, highscoreFeedback.Length)];
       			break;
       		}
       	}
		Vector3 position = new Vector3(0f, -350f, 0f);
		feedbackUIText = T2DString.createString<T2DString>(feedback, position, 0.75f, 
			FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		// A zero delay starts the bounce at once, since the quarter-second wait has already
		// passed.
		feedbackUIText.bounceOnce(0f);
	}
	
	private void hide() {
        T2D.safeDestroy(ref feedbackUIText);
	}
}
