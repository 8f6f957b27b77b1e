/*
 * Pays a coin reward once per calendar day and tracks a days-in-a-row streak, using times saved as
 * strings in the universal sortable "u" format. checkPlayerReturnTime runs on Start and whenever
 * the app resumes; it decides whether a reward is due and sets an in-memory flag.
 * rewardPlayerReturn pays out when the menu is entered or resumed into. The payment is a
 * CoinsReceived event with neither tapped nor purchased set, which CoinModule saves directly. A
 * separate one-time grant of 2500 coins is given on the first EnterMenu.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Runtime.InteropServices;


public class DailyRewardModule : AbstractModule
{
    private bool shouldClaimReward;
    
    public void Start()
    {
        checkPlayerReturnTime();
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.EnterMenu:
                rewardPlayerReturn();
                if(!SaveManager.loadValueBool("freeRewardC"))
                {
                    // The freeRewardC flag is saved before the grant, so the grant is paid only
                    // once per save.
                    SaveManager.saveValue("freeRewardC", true);
                    Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, 2500, false, false));
                    T3D.instantiate("CoinRain");
                }
                break;
        }
    }
    
    //Application.OnApplicationFocus() doesn't work on Android.
    //but this does ~
    public void OnApplicationPause(bool lostFocus)
    {
        // lostFocus being false means the app has just resumed.
        if(!lostFocus) 
        {
            checkPlayerReturnTime();
            if (Lantalin.instance.state == LantalinState.Menu)
            { 
                rewardPlayerReturn();
            }
        }
    }
    
    private void saveLastPlayTime()
    {
        DateTime utcNowTime = DateTime.Now;
        string lastPlayTimeString = utcNowTime.ToString("u", CultureInfo.InvariantCulture);
        SaveManager.saveValue("LastRewardTime", lastPlayTimeString, false);
    }
    
    private void returnComboExpiryCheck(DateTime _localNow)
    {
        string lastPlayTimeString = SaveManager.loadValueString("LastRewardTime", false);
        DateTime lastPlayTime;
        bool success = DateTime.TryParseExact(
            lastPlayTimeString,
            "u",
            CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal,
            out lastPlayTime
        );
        // An unreadable or missing last time leaves the streak unchanged.
        if(success)
        {
            DateTime returnComboVoidingDay = getReturnComboVoidingDay(lastPlayTime);
            
            if(_localNow > returnComboVoidingDay)
            {
                SaveManager.saveValue("DaysInARow", 0);
            }
        }
    }
    
    private DateTime getReturnComboVoidingDay(DateTime lastPlayTime)
    {
        // Returns midnight at the start of the day two days after the last play. Last played at
        // 14:00 on day 10 gives day 12 at 00:00, so returning at any time on day 11 keeps the
        // streak.
        DateTime grace = lastPlayTime.AddDays(2);
        return new DateTime(grace.Year, grace.Month, grace.Day, 0, 0, 0, 0);
    }
    
    private void checkPlayerReturnTime()
    {
        Lantalin.dispatchEvent(new PEventObject(PEvent.ReturnedToGame));
        DateTime now = DateTime.Now;
        
        DateTime nextRewardTime;
        
        string nextRewardTimeString = SaveManager.loadValueString("NextRewardTime", false);
        bool loadSuccess = DateTime.TryParseExact(
            nextRewardTimeString,
            "u",
            CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal,
            out nextRewardTime
        );
        // With no readable next time, as on first launch, only the next time is scheduled; no
        // reward and no streak step happen on this run.
        if(!loadSuccess)
        {
            saveNextRewardableTime(now);
            return;
        }
        
        // check if daysinarow combo window has expired
        returnComboExpiryCheck(now);
        
        // check reward payout mustering conditions
        if (now >= nextRewardTime)
        {
            // The expiry check runs first, so a broken streak drops to 0 and this step makes it 1.
            // Rescheduling from now makes the next reward due at the following midnight.
            SaveManager.addToValue("DaysInARow", 1);
            shouldClaimReward = true;
            saveNextRewardableTime(now);
        }
        
        // save last play time
        saveLastPlayTime();
    }
    
    // called in reaction to EnterMenu
    private void rewardPlayerReturn()
    {
        // Before the first finished round, the flag is kept rather than cleared, so the reward
        // waits for a later menu entry.
        if(SaveManager.loadValueInt("RoundCount") < 1) {return;}
        
        if (!shouldClaimReward) {return;}
        
        shouldClaimReward = false;
        
        int rewardAmount = ArrayTools.getRandomFromArray(Constants.DAILY_REWARD_AMOUNTS);
        
        // On Fridays, the fixed Friday amount replaces the random pick and the notification says
        // so.
        if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
        {
            rewardAmount = Constants.FRIDAY_REWARD_AMOUNT;
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.SendNotification, "Friday Party!\n$" + rewardAmount.ToString()));
        }
        else
        {
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.SendNotification, "Daily Reward\n$" + rewardAmount.ToString()));
        }
        Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, rewardAmount, false, false));
        T3D.instantiate("CoinRain");
    }
    
    // calculate next reward mint time
    private static void saveNextRewardableTime(DateTime _now)
    {
        DateTime nextRewardTime = getNextRewardableDate(_now);
        string nextRewardTimeString = nextRewardTime.ToString("u", CultureInfo.InvariantCulture);
        SaveManager.saveValue("NextRewardTime", nextRewardTimeString, false);
    }
    
    /**
     * This function calculates the next rewardable date & time based on _now
     * In this case, the next rewardable time is mid-night of the next day
     */
    private static DateTime getNextRewardableDate(DateTime _now)
    {
        // For example, a call at 23:50 makes the next reward due ten minutes later, at midnight.
        DateTime tomorrow = _now.AddDays(1);
        DateTime midNightTomorrow = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 0, 0, 0, 0);
        return midNightTomorrow;
    }
}
