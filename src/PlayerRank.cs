/*
 * Holds one rank's number, required all-time score, coin reward and score multiplier. None, with
 * all zeros, is what the rank lookup returns when no rank matches a score.
 */
using System;

public struct PlayerRank {
	public int rankNumber;
	public int scoreRequirement;
	public int coinReward;
	public float scoreBonusMultiplier;
	
	public PlayerRank(int _rankNumber, int _scoreRequired, int _coinReward, float _scoreBonusMultiplier) {
		rankNumber = _rankNumber;
		scoreRequirement = _scoreRequired;
		coinReward = _coinReward;
		scoreBonusMultiplier = _scoreBonusMultiplier;
	}
	
	public static readonly PlayerRank None = new PlayerRank(0, 0, 0, 0f);
	
	public override string ToString() { return String.Format("{0}, {1}, {2}, {3}", rankNumber, scoreRequirement, coinReward, scoreBonusMultiplier); }
}
