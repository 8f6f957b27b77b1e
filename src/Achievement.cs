/*
 * Tracks one achievement's completion state, saved under an identifier that Awake builds from the
 * first three characters of the GameObject's name. Subclasses compute progress and call
 * markAsLocalComplete. The first such call sends the reward notification and completion events and
 * stores CompletedLocal. CompletedRemoteReported is final, because saveState ignores every later
 * change. Progress reporting compares getCurrentPercentage with the last value recorded by
 * setFullPercentage.
 */
using Libraries;
using UnityEngine;

public abstract class Achievement : MonoBehaviour
{
    public const int ACHIEVEMENT_COIN_REWARD = 250;

    //This is showned in AchievementScreen
    public string achievementName;

    //Shown as percentage in the AchievementButton
    public abstract double getCurrentPercentage();

    public bool isScoreAchievement;

    //If game center is used, this is used to recognize when a new percentage should be reported
    private double reportedPercentage;
    
    public string identifier { get; private set; }
    public AchievementState localState { get; private set; }
    
    public virtual void Awake()
    {
        // Throws if the name is shorter than three characters; a name starting with "007" gives
        // the fixed prefix followed by "007".
        var index = gameObject.name.Substring(0, 3);
        identifier = "valvorio.smashtheoffice.achievement" + index;
        localState = (AchievementState) SaveManager.loadValueInt(identifier);
    }

    public void reportProgress()
    {
        if (localState == AchievementState.CompletedRemoteReported) return;

        // Only debug builds promote a CompletedLocal achievement straight to
        // CompletedRemoteReported here.
        if (Debug.isDebugBuild && localState == AchievementState.CompletedLocal)
        {
            completeAchievement();
        }
    }

    public bool needToReportGameCenter()
    {
        // This is an exact double comparison, and reportedPercentage starts at 0, so any nonzero
        // progress counts as unreported until setFullPercentage runs.
        return (reportedPercentage != getCurrentPercentage());
    }

    private void reportCallback(bool _reportingWasSuccessful)
    {
        if (_reportingWasSuccessful && localState == AchievementState.CompletedLocal)
        {
            completeAchievement();
        }
    }

    public void setFullPercentage()
    {
        reportedPercentage = getCurrentPercentage();
    }

    private void completeAchievement()
    {
        saveState(AchievementState.CompletedRemoteReported);
    }

    private void rewardNotificationShownCallback()
    {
        Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, ACHIEVEMENT_COIN_REWARD, false, false));
        T3D.instantiate("PostIt");
    }

    public void saveState(AchievementState _newState)
    {
        if (localState == AchievementState.CompletedRemoteReported)
        {
            return;
        }

        localState = _newState;
        SaveManager.saveValue(identifier, (int) localState);
    }

    protected void markAsLocalComplete()
    {
        if (localState == AchievementState.CompletedRemoteReported)
        {
            return;
        }

        //Complete only for the first time
        if (localState != AchievementState.CompletedLocal)
        {
            // With achievementName "Smasher" the text is "Smasher done" and "$250 bonus" on two
            // lines. The notification carries rewardNotificationShownCallback, which grants the
            // coins. A repeat call while already CompletedLocal skips this block and only re-saves
            // the state.
            var notificationMessage = string.Format("{0} done\n${1} bonus", achievementName,
                ACHIEVEMENT_COIN_REWARD);
            Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification, notificationMessage,
                isScoreAchievement, rewardNotificationShownCallback));

            SaveManager.addToValue("CompletedAchievementsCount", 1);

            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.CompletedAchievement, achievementName.ToString()));
            Lantalin.dispatchEvent(new PEventObject(PEvent.ReportAchievements));
        }

        saveState(AchievementState.CompletedLocal);
    }
}
