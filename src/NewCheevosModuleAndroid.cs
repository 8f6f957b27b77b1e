using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Prime31;

public class NewCheevosModuleAndroid : AbstractModule
{
    private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    private const string ACHIEVEMENT_IN_QUEUE_UNKNOWN_NAME = "queued achievement";

    public static event Action gameEndAchievementCheckEvent;
    
    
    private Dictionary<string, AchievementData> scoreAchievementData = new Dictionary<string, AchievementData>()
    {
        { "YOUR_ACHIEVEMENT_ID_LEVEL1", AchievementData.Level1 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL2", AchievementData.Level2 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL3", AchievementData.Level3 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL4", AchievementData.Level4 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL5", AchievementData.Level5 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL6", AchievementData.Level6 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL7", AchievementData.Level7 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL8", AchievementData.Level8 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL9", AchievementData.Level9 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL10", AchievementData.Level10 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL11", AchievementData.Level11 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL12", AchievementData.Level12 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL13", AchievementData.Level13 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL14", AchievementData.Level14 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL15", AchievementData.Level15 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL16", AchievementData.Level16 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL17", AchievementData.Level17 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL18", AchievementData.Level18 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL19", AchievementData.Level19 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL20", AchievementData.Level20 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL21", AchievementData.Level21 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL22", AchievementData.Level22 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL23", AchievementData.Level23 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL24", AchievementData.Level24 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL25", AchievementData.Level25 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL26", AchievementData.Level26 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL27", AchievementData.Level27 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL28", AchievementData.Level28 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL29", AchievementData.Level29 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL30", AchievementData.Level30 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL31", AchievementData.Level31 },
        { "YOUR_ACHIEVEMENT_ID_LEVEL32", AchievementData.Level32 },
        { "YOUR_ACHIEVEMENT_ID_GAME_SMASHER", AchievementData.GameSmasher }
    };

    private Dictionary<string, GPGAchievementMetadata> remainingAchievements;
    private Dictionary<string, GPGAchievementMetadata> waitingForReportingScore;
    private List<string> waitingForReportingModeUnlock;
    

    private GPGPlayerInfo currentPlayer;
    private List<Achievement> oldAchievements;


    public void Start()
    {
        PlayGameServices.setToastSettings(GPGToastPlacement.TOP);
        PlayGameServices.setWelcomeBackToastSettings(GPGToastPlacement.TOP, 0);

        remainingAchievements = new Dictionary<string, GPGAchievementMetadata>();
        waitingForReportingScore = new Dictionary<string, GPGAchievementMetadata>();
        waitingForReportingModeUnlock = new List<string>();

        PlayGameServices.enableDebugLog(true);
        
        GPGManager.authenticationSucceededEvent += onAuthenticationOK;
        GPGManager.authenticationFailedEvent += onAuthenticationFail;
        GPGManager.userSignedOutEvent += onLogout;
        GPGManager.loadScoresSucceededEvent += onScoresReceived;

		#if !UNITY_EDITOR
		if( SaveManager.loadValueInt("RoundCount") > 0 && !SaveManager.loadValueBool("gpg_auth") ) {
			PlayGameServices.authenticate();
		}
		#endif
    }

    public override void OnDestroy()
    {
        GPGManager.userSignedOutEvent -= onLogout;
        GPGManager.loadScoresSucceededEvent -= onScoresReceived;
        GPGManager.authenticationSucceededEvent -= onAuthenticationOK;
        GPGManager.authenticationFailedEvent -= onAuthenticationFail;
        
        base.OnDestroy();
    }


    private void onAuthenticationFail(string _message)
    {
        currentPlayer = null;
        remainingAchievements.Clear();
        waitingForReportingScore.Clear();
        waitingForReportingModeUnlock.Clear();
        
        currentPlayer = null;
        
        SaveManager.saveValue("gpg_auth", true);
    }
    
    private void onLogout()
    {
        SaveManager.saveValue("gpg_auth", true);
        
        remainingAchievements.Clear();
        waitingForReportingScore.Clear();
        waitingForReportingModeUnlock.Clear();
        
        currentPlayer = null;

        Lantalin.dispatchEvent(new PEventObject(PEvent.GPGSLoggedOut));
    }
    
    private void onScoresReceived(List<GPGScore> _scores)
    {
        if( currentPlayer == null || _scores == null )
        {
            return;
        }
        
        foreach (var score in _scores)
        {
            if( score.playerId == currentPlayer.playerId )
            {
                checkAllAgainstScore(score.value);
                break;
            }
        }
    }
    
    private void onAuthenticationOK(String _message)
    {
        SaveManager.saveValue("gpg_auth", false);
        
        Lantalin.dispatchEvent(new PEventObject(PEvent.GPGSAuthenticationSuccess));
        
        currentPlayer = PlayGameServices.getLocalPlayerInfo();
        
        Action postAuthRunnable = () =>
        {
            //At this point reload any achievements from network, so that local data is updated to match them
            PlayGameServices.reloadAchievementAndLeaderboardData();

            //Gather the score
            PlayGameServices.loadScoresForLeaderboard(LEADERBOARD_ID, GPGLeaderboardTimeScope.ALL_TIME);

            List<GPGAchievementMetadata> allAchievements = PlayGameServices.getAllAchievementMetadata();
            onAchievementsLoadOK(allAchievements);
        };

        if( remainingAchievements != null && remainingAchievements.Count > 0 )
        {			
            GPGManager.unlockAchievementSucceededEvent -= onReportingOK;
            GPGManager.unlockAchievementFailedEvent -= onReportingFail;
            
            remainingAchievements.Clear();
            waitingForReportingScore.Clear();
            
            StartCoroutine(runOnNextFrame(postAuthRunnable));
        }
        else
        {
            StartCoroutine(runOnNextFrame(postAuthRunnable));
        }
    }
    
    private void onAchievementsLoadOK(List<GPGAchievementMetadata> _achievements)
    {
        populateAchievements(_achievements);
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch( thisEvent.m_event )
        {
            case PEvent.GSigninPressed:
                PlayGameServices.authenticate();
                break;
            case PEvent.GPGSShowLeaderBoard:
                if (!PlayGameServices.isSignedIn()) 
                {
                    PlayGameServices.authenticate();
                } 
                else 
                {
                    PlayGameServices.showLeaderboard(LEADERBOARD_ID);
                }
                break;
                
            case PEvent.EnterLevelSelection:
                if( currentPlayer == null )
                    break;

                if( waitingForReportingModeUnlock.Count > 0 )
                {
                    for( int i = waitingForReportingModeUnlock.Count - 1; i > -1; --i )
                    {
                        string achievementID = waitingForReportingModeUnlock[i];
                        
                        unlockGameModeAchievement(achievementID, ACHIEVEMENT_IN_QUEUE_UNKNOWN_NAME);
                    }
                }
                break;
                
            case PEvent.ModeUnlocked:
                IntPEventObject modeUnlocked = (IntPEventObject)thisEvent;
                GameMode modeToUnlock = (GameMode)modeUnlocked.m_int;
                string achievementIDToUnlock = null;
                string achievementName = null;

                switch( modeToUnlock )
                {
                    case GameMode.Pointless:
                        achievementIDToUnlock = "YOUR_ACHIEVEMENT_ID_POINTLESS_JOB";
                        achievementName = "Pointless Job unlocked";
                        break;
                    case GameMode.PrinterJam:
                        achievementIDToUnlock = "YOUR_ACHIEVEMENT_ID_PRINTER_JAM";
                        achievementName = "Printer Jam unlocked";
                        break;
                    case GameMode.Car:
                        achievementIDToUnlock = "YOUR_ACHIEVEMENT_ID_BONUS_CAR";
                        achievementName = "Bonus Car unlocked";
                        break;
                    default:
                        achievementIDToUnlock = null;
                        break;
                }

                if( achievementIDToUnlock == null )
                    break;
                
                if( currentPlayer != null )
                {
                    unlockGameModeAchievement(achievementIDToUnlock, achievementName);
                }
                
                break;
                
            case PEvent.NewScore:
                PostGamePEventObject postGameObject = (PostGamePEventObject)thisEvent;
                long newValue = postGameObject.lastGameValue;
                
                checkAllAgainstScore(newValue);

                if( PlayGameServices.isSignedIn() )
                {
                    PlayGameServices.submitScore(LEADERBOARD_ID, newValue);
                }
                
                break;
              
            case PEvent.AchievementsScreenButtonPress:
                 if( ! PlayGameServices.isSignedIn() )
                {
                    PlayGameServices.authenticate();
                }
                else
                {
                    PlayGameServices.showAchievements();
                }
                break;
                
            case PEvent.LeaderboardsScreenButtonPress:
                if( ! PlayGameServices.isSignedIn() )
                {
                    PlayGameServices.authenticate();
                }
                else
                {
                    PlayGameServices.showLeaderboard(LEADERBOARD_ID);
                }
                break;
        }
    }
    
    private void unlockGameModeAchievement(string _achievementID, string _achievementName)
    {
         if( !waitingForReportingModeUnlock.Contains(_achievementID) )
        {
            waitingForReportingModeUnlock.Add(_achievementID);
        }
        
        GPGManager.unlockAchievementSucceededEvent -= onReportingOK;
        GPGManager.unlockAchievementFailedEvent -= onReportingFail;
        
        GPGManager.unlockAchievementSucceededEvent += onReportingOK;
        GPGManager.unlockAchievementFailedEvent += onReportingFail;

        PlayGameServices.unlockAchievement(_achievementID, true);
    }
    
    private void populateAchievements(List<GPGAchievementMetadata> _onlineAchievements)
    {
        string trace = "";

        remainingAchievements.Clear();
        waitingForReportingScore.Clear();
        waitingForReportingModeUnlock.Clear();
        
        foreach (var achievement in _onlineAchievements)
        {
            trace = string.Format("{0}: state :{1}; progress: {2}; steps ({3}/{4})\n",
                achievement.name, 
                achievement.state, 
                achievement.progress, 
                achievement.completedSteps, 
                achievement.numberOfSteps);
            
            if( achievement.state == GPGAchievementState.COMPLETED )
            {
                continue;
            }
            
            if( scoreAchievementData.ContainsKey(achievement.achievementId) )
            {
                remainingAchievements.Add(achievement.achievementId, achievement);
            }
            else if( achievement.achievementId == "YOUR_ACHIEVEMENT_ID_POINTLESS_JOB" )
            {
                //Unlock Pointless Job
                if( Lantalin.isUnlocked(GameMode.Pointless) )
                {
                    unlockGameModeAchievement(achievement.achievementId, achievement.name);
                }
            }
            else if( achievement.achievementId == "YOUR_ACHIEVEMENT_ID_PRINTER_JAM" )
            {
                //Unlock Printer Jam
                if( Lantalin.isUnlocked(GameMode.PrinterJam) )
                {
                    unlockGameModeAchievement(achievement.achievementId, achievement.name);
                }
            }
            else if( achievement.achievementId == "YOUR_ACHIEVEMENT_ID_BONUS_CAR" )
            {
                //Unlock Bonus Car
                if( Lantalin.isUnlocked(GameMode.Car) )
                {
                    unlockGameModeAchievement(achievement.achievementId, achievement.name);
                }
            }
        }
    }
    
    private void checkAllAgainstScore(long _newScore)
    {
        foreach(var item in remainingAchievements)
        {
            GPGAchievementMetadata achievement = item.Value;
            
            if( achievement.state == GPGAchievementState.COMPLETED )
            {
                continue;
            }
            
            AchievementData data = null;
            scoreAchievementData.TryGetValue(achievement.achievementId, out data);
            
            if( data != null )
            {
                long scoreRequired = data.scoreRequired;
                
                if( _newScore >= scoreRequired )
                {
                    waitingForReportingScore[achievement.achievementId] = achievement;
                }
            }
        }
        
        if( waitingForReportingScore.Count > 0 ) 
        {
            GPGManager.unlockAchievementSucceededEvent -= onReportingOK;
            GPGManager.unlockAchievementFailedEvent -= onReportingFail;
            
            GPGManager.unlockAchievementSucceededEvent += onReportingOK;
            GPGManager.unlockAchievementFailedEvent += onReportingFail;

            foreach(var item in waitingForReportingScore)
            {
                GPGAchievementMetadata achievement = item.Value;

                PlayGameServices.unlockAchievement(achievement.achievementId, true);
            }

            // Sort the reported achievements by required score and show the one with the lowest requirement.
            List<string> keys = new List<string>(waitingForReportingScore.Keys);
            List<AchievementData> datas = new List<AchievementData>();
            for( int i = keys.Count - 1; i > -1; --i )
            {
                datas.Add(scoreAchievementData[keys[i]]);
            }

            datas.Sort(achievementDataComparison);

            AchievementData achievementDataToDisplay = datas[0];

            string msg = achievementDataToDisplay.name;

            rewardNotificationShownCallback();

            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.CompletedAchievement, msg));
        }
    }

    private static int achievementDataComparison(AchievementData _a, AchievementData _b)
    {
        if( _a.scoreRequired < _b.scoreRequired )
        {
            return -1;
        }
        else if( _a.scoreRequired > _b.scoreRequired )
        {
            return 1;
        }

        return 0;
    }

    private void rewardNotificationShownCallback()
    {
        T3D.instantiate("PostIt");
    }

    private void onReportingOK(string _achievementIdentifier, bool _firstTimeUnlocked)
    {
        if( waitingForReportingModeUnlock.Contains(_achievementIdentifier) )
        {
            waitingForReportingModeUnlock.Remove(_achievementIdentifier);
        }
        
        if( waitingForReportingScore.ContainsKey(_achievementIdentifier) )
        {
            waitingForReportingScore.Remove(_achievementIdentifier);
            
            remainingAchievements.Remove(_achievementIdentifier);
        }
        
        if( waitingForReportingScore.Count <= 0 && waitingForReportingModeUnlock.Count <= 0 )
        {
            GPGManager.unlockAchievementSucceededEvent -= onReportingOK;
            GPGManager.unlockAchievementFailedEvent -= onReportingFail;
        }
    }
    
    private void onReportingFail(string _achievementID, string _errorMessage)
    {
        string achievementID = _achievementID;
        
        if( waitingForReportingScore.ContainsKey(achievementID) )
        {
            waitingForReportingScore.Remove(achievementID);
        }
        
        if( waitingForReportingScore.Count <= 0 )
        {
            GPGManager.unlockAchievementSucceededEvent -= onReportingOK;
            GPGManager.unlockAchievementFailedEvent -= onReportingFail;
        }
    }

    private IEnumerator runOnNextFrame(Action _action)
    {
        yield return null;

        _action();
    }
}
