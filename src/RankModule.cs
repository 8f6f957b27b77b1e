/*
 * Turns the saved all-time score into a player rank and title, shows the title in the menu, and
 * hands the rank's score multiplier to gameplay at countdown. LastRankUpScore stores the score of
 * the rank last acknowledged. On EnterMenu that rank is compared with the rank for
 * allTimeScoreTotal, and when they differ the saved score advances by at most one rank. The rank
 * fields set there stay until the next Fanfare, which plays the level-up text if the two ranks
 * differ. ExitMenu cancels pending work and removes the texts.
 */
using UnityEngine;
using System;


public class RankModule : AbstractModule {

	private const int MAX_RANK_NUMBER = 100;
     
	private static PlayerRank[] PLAYER_RANKS;
	
	public override void Awake() {
		base.Awake();
		PLAYER_RANKS = new PlayerRank[MAX_RANK_NUMBER];
		// Rank i+1 needs i*500000 points, so rank 1 needs 0 and rank 3 needs 1,000,000. The
		// multiplier adds 0.1 per full ten of the rank number: rank 25 gives 2.5 - 0.5 = 2, so
		// 1.2; rank 9 gives 1.0; rank 100 gives 2.0.
		for(int i = 0; i < MAX_RANK_NUMBER; i++) {
			int indexNumber = i + 1;
			float frac = indexNumber / 10f - indexNumber % 10f / 10f;
			float multiplier = 1f + frac * 0.1f;
			int scoreRequirement = (indexNumber-1) * 500000;
			PLAYER_RANKS[i] = new PlayerRank(indexNumber, scoreRequirement, MAX_RANK_NUMBER, multiplier);
		}
    }
	
	private T2DString rankUIText;
	private T2DString rewardText;
	
	private readonly PlayerTitle[] PLAYER_TITLES = new PlayerTitle[]
	{
		new PlayerTitle("noob", 1),
		new PlayerTitle("bronze", 2),
		new PlayerTitle("silver", 3),
		new PlayerTitle("gold", 4),
		new PlayerTitle("epic", 5),
		new PlayerTitle("legend", 6)
	};
	
	private string previousTitle;
	private string currentTitle;
	
	private PlayerRank currentRank;
	private PlayerRank previousRank;

	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event) {
			case PEvent.EnterMenu: {
				updateRankMembers(ref currentRank, ref previousRank, ref currentTitle, ref previousTitle);
				
				// The ranks differ when allTimeScoreTotal has crossed a requirement above
				// LastRankUpScore.
				if (currentRank.rankNumber != previousRank.rankNumber) {
					//PRank has changed since last play session, show previous rank on screen
					showTitle(previousTitle, 0.5f);
					//to make it a notification, first show the previous player rank, then the current
					hiddenLevelUp(previousRank, currentRank);
				}else {
					showTitle(currentTitle, 0.5f);
				}
				break;
			}
			case PEvent.StartCountdown: {
				// Uses the saved LastRankUpScore, so the multiplier belongs to the rank last
				// acknowledged in the menu; it is sent after one second.
				PlayerRank rank = getPlayerRankForScore(SaveManager.loadValueInt("LastRankUpScore"));
				this.dispatchDelayedEvent(1f, new FloatPEventObject(PEvent.ScoreMultiplierChange, rank.scoreBonusMultiplier));
				break;
			}
			case PEvent.ExitMenu: {
				this.StopAllCoroutines();
				hideTitle();
				break;
			}
			case PEvent.Fanfare: {
				// hiddenLevelUp leaves previousRank untouched, so after a rank change in the menu
				// this stays true and the level-up plays.
				if (currentRank.rankNumber != previousRank.rankNumber) {
					animateLevelUp();
				}
				break;
			}
		}
	}
	
	//this function forcs the rank to increase at most by one.
	private void hiddenLevelUp(PlayerRank _previous, PlayerRank _current) {
		int newRankScore;
		PlayerRank newRank;
		// Example: previous rank 3, current rank 6. Index 3 - 1 + 1 = 3 selects rank 4, and its
		// 1,500,000 requirement is saved, so the remaining ranks arrive on later menu visits.
		// Otherwise the real total is saved and its rank is used.
		if (_current.rankNumber > _previous.rankNumber + 1) {
			//the rank has apparently increased by two or more, we want to only increase by one at most
			int nextRankNumber = _previous.rankNumber - 1; //rank index = rank number - 1
			newRank = PLAYER_RANKS[nextRankNumber + 1];
			newRankScore = newRank.scoreRequirement;
		} else {
			newRankScore = SaveManager.loadValueInt("allTimeScoreTotal");
			newRank = getPlayerRankForScore(newRankScore);
		}
		// Saving LastRankUpScore marks this rank as acknowledged, so the next EnterMenu compares
		// from it.
		SaveManager.saveValue("LastRankUpScore", newRankScore);
		currentRank = newRank;
		currentTitle = getRankTitle(newRank.rankNumber);
	}

	private void updateRankMembers(ref PlayerRank _currentRank, ref PlayerRank _previousRank, ref string _currentTitle, ref string _previousTitle) {
		int lastRankUpScore = SaveManager.loadValueInt("LastRankUpScore");
		_previousRank = getPlayerRankForScore(lastRankUpScore);
		_previousTitle = getRankTitle(_previousRank.rankNumber);
		
		int playersAllTimeScore = SaveManager.loadValueInt("allTimeScoreTotal");
		_currentRank = getPlayerRankForScore(playersAllTimeScore);
		_currentTitle = getRankTitle(_currentRank.rankNumber);
		
		// The previous title is empty only when the previous rank number is below 1. Falling back
		// to the current title keeps an empty string off screen.
		if(_previousTitle == String.Empty) _previousTitle = _currentTitle;
	}

	//returns a string of title + 'which number rank we currently have'
	private string getRankTitle(int _rankNumber) {
		if (_rankNumber < 1) return String.Empty;
		// Titles are scanned from the highest requirement down: rank 3 gives "silver 3", and any
		// rank of 6 or more gives "legend" plus the number.
		for (int i = PLAYER_TITLES.Length - 1; i > -1; --i) {
			PlayerTitle title = PLAYER_TITLES[i];
			if(_rankNumber >= title.rankRequirement) return title.rankTitle + " " + _rankNumber;
		}
		return String.Empty;
	}
	
	//gets the rank with scoreRequirement that is closest to and less than score
	private PlayerRank getPlayerRankForScore(int _score) {
		// Scanning from the top returns the highest rank whose requirement the score meets. Rank 1
		// needs 0, so only a negative score falls through to None.
		for(int i = PLAYER_RANKS.Length - 1; i > -1; --i) {
			PlayerRank rank = PLAYER_RANKS[i];
			if( _score >= rank.scoreRequirement ) return rank;
		}
		
		Debug.LogWarning("NO RANK FOUND for score " + _score + " :,(");
		
		//in case no rank has been found
		return PlayerRank.None;
	}
	
	private void hideTitle() {
		T2D.safeDestroy(ref rankUIText);
		T2D.safeDestroy(ref rewardText);
	}
	
	private void showTitle(string _title, float _tweenInDelay) {
		// Returns early while a title is shown, so repeated EnterMenu events don't stack texts
		// until hideTitle clears it.
		if(rankUIText != null) return;
		rankUIText = T2DString.createString<T2DString>(_title, new Vector3(330f, 0f, 0f), 
			0.5f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		rankUIText.fadeIn(_tweenInDelay);
	}
	
	private void animateLevelUp() {
		string[] strings = new string[] { "level up!", "100 coins\nawarded", currentTitle };
		// The shown title text cycles through level-up, reward and new title, while the separate
		// reward text is created either way.
		if(rankUIText != null) rankUIText.fadeThroughStrings(strings);
		
		rewardText = T2DString.createString<T2DString>("100 coins\nawarded", 
			new Vector3(350f, -160f, 0f), 
			0.5f, FAlign.CENTER, FAlign.CENTER, 
			FontColor.Silver);
		
		rewardText.bounceOnce(0.2f);
	}
}
