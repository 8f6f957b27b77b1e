/*
 * Runs a three-digit slot-machine roll and turns the stopped digits into a coin reward.
 * OpenCoinGuyAdvert schedules show, which spawns the slot machine prefab and three digit labels;
 * rollValues then spins the digits and places a full-screen transparent button whose taps call
 * stopRoll. Each tap freezes one more digit, ones first and then tens. The third tap stops
 * hundreds, pays out and starts a five-second timeout, and the fourth tap or that timeout
 * dispatches CloseRewardLottery, which this module also handles by hiding everything. The state
 * field counts taps and is shared by the roll loop and stopRoll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reward lottery module.
/// Extension to the Coin advert module, which gives a random reward depending on 
/// how long the user decides to wait.
/// </summary>
public class RewardLotteryModule : AbstractModule
{
	private T2DString rollValueString1;
	private T2DString rollValueString2;
	private T2DString rollValueString3;
	private T2DDelegateButton invisibleButton;

    private int rewardAmount;
	/// <summary>
	/// Number of stopRoll steps so far: 0 all digits spin, 1 ones stopped, 2 tens stopped, 3 paid
	/// out, 4 closing.
	/// </summary>
	private int state;
	/// <summary>
	/// Running counters for the ones, tens and hundreds labels; only their value modulo 10 is shown
	/// until the roll settles.
	/// </summary>
	private int single = 0;
	private int tens = 0;
	private int hundreds = 0;
	/// <summary>
	/// Makes stopRoll act only between the start of rollValues and the closing fourth step.
	/// </summary>
	private bool rolling = false;
    private GameObject slotObject;

    public RewardLotteryModule()
    {
    }

    public override void handleEvent(PEventObject _thisEvent)
    {
        switch (_thisEvent.m_event) {
            case PEvent.OpenCoinGuyAdvert:
                // Delays the show by 0.3 seconds; Invoke finds show by its name, so renaming the
                // method would break this call.
                Invoke("show", 0.3f);
                break;
            case PEvent.CloseRewardLottery:
                hide();
                break;
        }
    }

    private void show()
    {
        slotObject = T3D.instantiateRaw("SlotMachine");

        TextPositionMarkers markers = slotObject.GetComponent<TextPositionMarkers>();

        // Marker positions 0, 1 and 2 hold the hundreds, tens and ones labels, in that order.
        rollValueString1 = T2DString.createString<T2DString>("?", markers.getPosition(0), 2.2f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
        rollValueString1.scaleIn();

        rollValueString2 = T2DString.createString<T2DString>("?", markers.getPosition(1), 2.2f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
        rollValueString2.scaleIn();

        rollValueString3 = T2DString.createString<T2DString>("?", markers.getPosition(2), 2.2f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
        rollValueString3.scaleIn();

        StartCoroutine(rollValues());
    }

	private void rewardFromAdCallback()
	{
        Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, rewardAmount));
        T3D.instantiate("CoinRain");
		// One coin sound for each started hundred coins: 250 coins gives ceil(2.5) = 3 dings and 7
		// coins gives 1.
		StartCoroutine(playCoinDings(Mathf.CeilToInt(rewardAmount / 100.0f)));
	}

	private IEnumerator playCoinDings(int amount)
	{
		int blingCount = 0;
		while(blingCount < amount)
		{
            yield return new WaitForSeconds(0.3f);
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "CoinsReceived"));
			++blingCount;
		}
	}
    
    private IEnumerator rollValues()
    {
        yield return new WaitForSeconds(0.5f);

        Lantalin.dispatchEvent(new PEventObject(PEvent.CoinRollStarted));

        state = 0;
		rolling = true;

		invisibleButton = gameObject.AddComponent<T2DDelegateButton>();
		invisibleButton.setAction(stopRoll);
		// Keeps a tap from also sending the generic button-release event.
		invisibleButton.dispatchButtonReleaseEventOnLantalin = false;
		invisibleButton.setPosition(Vector3.zero);
		invisibleButton.setScale(Vector3.one);
		invisibleButton.setEntity(T2DSpriteFrames.getFrame((int)TKAmmoType.Poof));
		invisibleButton.setColor(new Color(0, 0, 0, 0));
		// A fully transparent sprite with a 2048 by 2048 touch area, so a tap anywhere stops the
		// next digit.
		invisibleButton.setTouchRectangleSize(new Vector2(512 * 4, 512 * 4));

		while (true)
		{	
			// Every 0.02 seconds each counter still spinning advances by 1 or 2, because the int
			// overload of Random.Range excludes its upper bound.
			yield return new WaitForSeconds(0.02f);
			
			if (state < 1) single += Random.Range(1, 3);
			if (state < 2) tens += Random.Range(1, 3);
			hundreds += Random.Range(1, 3);
			
			if (state < 1) {
				rollValueString3.setText((single % 10).ToString());
			}
			
			if (state < 2) {
                rollValueString2.setText((tens % 10).ToString());
			}
			
            rollValueString1.setText((hundreds % 10).ToString());
		}
    }

    /// <summary>
    /// Removes the tap catcher at once, then scales the labels and the slot machine out over about
    /// 0.2 seconds before destroying them.
    /// </summary>
    private void hide()
    {
        T2D.safeDestroy<T2DDelegateButton>(ref invisibleButton);

        StartCoroutine(hideTexts());
    }

    private IEnumerator hideTexts()
    {
        rollValueString1.scaleOut();
        rollValueString2.scaleOut();
        rollValueString3.scaleOut();

        iTween.ScaleTo(slotObject, Vector3.zero, 0.15f);

        yield return new WaitForSeconds(0.2f);

        Destroy(slotObject);

        T2D.safeDestroy<T2DString>(ref rollValueString1);
        T2D.safeDestroy<T2DString>(ref rollValueString2);
        T2D.safeDestroy<T2DString>(ref rollValueString3);
    }

    private IEnumerator selfhide()
    {
        yield return new WaitForSeconds(5f);
        stopRoll();
    }

	/// <summary>
	/// Advances one step per tap or per selfhide timeout; steps 1 to 3 play a click.
	/// </summary>
	private void stopRoll()
	{
		if (!rolling) {
            return;
		}

        ++state;
        
        if (state < 4) {
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "CoinClick"));
        }


		if (state == 3) {
            // Reducing the counters to their shown digits makes the reward match the labels.
            single = single % 10;
            tens = tens % 10;
            hundreds = hundreds % 10;
			
			// An all-zero roll is bumped to 1, 10 or 100 coins, so the reward is never zero.
			if (single == 0 && tens == 0 && hundreds == 0)
			{
				switch(Random.Range(0, 3))
				{
					case 0:
						single  = 1;
						break;
					case 1:
						tens 	= 1;
						break;
					case 2:
                        hundreds = 1;
						break;
				}
			}

            rollValueString1.setText(hundreds.ToString());
            rollValueString2.setText(tens.ToString());
            rollValueString3.setText(single.ToString());
			
			// Ends the roll loop before payout; the coin dings and selfhide started below are not
			// affected.
			StopAllCoroutines();
			
            // For example, hundreds 3, tens 0 and ones 7 give 307 coins.
            rewardAmount = single + (tens * 10) + (hundreds * 100);
            rewardFromAdCallback();

			// If no fourth tap arrives within five seconds, selfhide calls stopRoll to take the
			// closing step.
			StartCoroutine(selfhide());

            Lantalin.dispatchEvent(new PEventObject(PEvent.CoinRollEnded));
		}

        if (state == 4) {
			// Also cancels selfhide and any coin dings still pending before the close is
			// requested.
			StopAllCoroutines();
            Lantalin.dispatchEvent(new PEventObject(PEvent.CloseRewardLottery));
            rolling = false;
		}
    }
}
