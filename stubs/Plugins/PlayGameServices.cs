// Stand-in for the Prime31 Play Game Services plug-in for Android: a plain sign-in service. authenticate
// signs in one local player (authenticationSucceededEvent on a later frame); submitted scores (best per
// leaderboard) and unlocked achievements are kept for the run (cleared by Engine.reset) and come back from
// loadScoresForLeaderboard and getAllAchievementMetadata, which lists the achievements set up for the game
// on the service (its placeholder ids: the 32 score levels, the game smasher and the three modes). Leaderboard and achievement screens are only
// reported ("[playgames] ...").
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Keeps sign-in, best scores and unlocks in static fields that Engine.onReset clears, and
	/// answers the asynchronous calls by raising GPGManager's static events one frame later through
	/// Engine.afterFrames. signedIn turns true only on the frame after authenticate, so a
	/// submitScore, loadScoresForLeaderboard or unlockAchievement made before then is refused. A
	/// refused load raises no event at all, while a refused unlock raises
	/// unlockAchievementFailedEvent. submitScore never lowers a stored score: with 50 stored, 40
	/// leaves 50 and 70 replaces it.
	/// </summary>
	public enum GPGAchievementState
	{
		REVEALED,
		COMPLETED
	}

	public enum GPGLeaderboardTimeScope
	{
		ALL_TIME
	}

	public enum GPGToastPlacement
	{
		TOP
	}

	public class GPGPlayerInfo
	{
		public string playerId { get; private set; }

		internal GPGPlayerInfo(string playerId)
		{
			this.playerId = playerId;
		}
	}

	public class GPGScore
	{
		public string playerId { get; private set; }
		public long value { get; private set; }

		internal GPGScore(string playerId, long value)
		{
			this.playerId = playerId;
			this.value = value;
		}
	}

	public class GPGAchievementMetadata
	{
		public string achievementId { get; private set; }
		public string name { get; private set; }
		public GPGAchievementState state { get; private set; }
		public float progress { get; private set; }
		public int completedSteps { get; private set; }
		public int numberOfSteps { get; private set; }

		// The stand-in's achievements have no steps: each is revealed or complete.
		internal GPGAchievementMetadata(string achievementId, bool unlocked)
		{
			this.achievementId = achievementId;
			name = achievementId;
			state = unlocked ? GPGAchievementState.COMPLETED : GPGAchievementState.REVEALED;
			progress = unlocked ? 100f : 0f;
		}
	}

	public static class PlayGameServices
	{
		private const string LOCAL_PLAYER_ID = "local-player";

		private static bool signedIn;
		// Best submitted score per leaderboard id.
		private static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		// Unlocked achievement ids, in unlock order.
		private static readonly List<string> unlockedAchievements = new List<string>();

		static PlayGameServices()
		{
			Engine.onReset += clear;
		}

		private static void clear()
		{
			signedIn = false;
			bestScores.Clear();
			unlockedAchievements.Clear();
		}

		public static void enableDebugLog(bool shouldEnable)
		{
		}

		public static void setToastSettings(GPGToastPlacement placement)
		{
		}

		public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset)
		{
		}

		public static void authenticate()
		{
			Engine.report("[playgames] authenticate: signed in as " + LOCAL_PLAYER_ID);
			Engine.afterFrames(1, () =>
			{
				signedIn = true;
				GPGManager.raiseAuthenticationSucceeded(LOCAL_PLAYER_ID);
			});
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static GPGPlayerInfo getLocalPlayerInfo()
		{
			return signedIn ? new GPGPlayerInfo(LOCAL_PLAYER_ID) : null;
		}

		public static void reloadAchievementAndLeaderboardData()
		{
		}

		public static void submitScore(string leaderboardId, long score)
		{
			if (!signedIn)
			{
				Engine.report("[playgames] submitScore " + leaderboardId + " " + score + ": not signed in");
				return;
			}

			long best;
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				bestScores[leaderboardId] = score;
			}
			Engine.report("[playgames] submitScore " + leaderboardId + " " + score);
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
		{
			if (!signedIn)
			{
				Engine.report("[playgames] loadScoresForLeaderboard " + leaderboardId + ": not signed in");
				return;
			}

			List<GPGScore> scores = new List<GPGScore>();
			long best;
			if (bestScores.TryGetValue(leaderboardId, out best))
			{
				scores.Add(new GPGScore(LOCAL_PLAYER_ID, best));
			}
			Engine.afterFrames(1, () => GPGManager.raiseLoadScoresSucceeded(scores));
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!signedIn)
			{
				Engine.report("[playgames] unlockAchievement " + achievementId + ": not signed in");
				Engine.afterFrames(1, () => GPGManager.raiseUnlockAchievementFailed(achievementId, "not signed in"));
				return;
			}

			bool firstTime = !unlockedAchievements.Contains(achievementId);
			if (firstTime)
			{
				unlockedAchievements.Add(achievementId);
			}
			Engine.report("[playgames] unlockAchievement " + achievementId + (firstTime ? "" : " (already unlocked)"));
			Engine.afterFrames(1, () => GPGManager.raiseUnlockAchievementSucceeded(achievementId, firstTime));
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			List<string> ids = new List<string> { "YOUR_ACHIEVEMENT_ID_GAME_SMASHER", "YOUR_ACHIEVEMENT_ID_POINTLESS_JOB",
				"YOUR_ACHIEVEMENT_ID_PRINTER_JAM", "YOUR_ACHIEVEMENT_ID_BONUS_CAR" };
			for (int level = 1; level <= 32; level++) ids.Add("YOUR_ACHIEVEMENT_ID_LEVEL" + level);
			foreach (string achievementId in unlockedAchievements)
			{
				if (!ids.Contains(achievementId)) ids.Add(achievementId);
			}

			List<GPGAchievementMetadata> all = new List<GPGAchievementMetadata>();
			foreach (string achievementId in ids)
			{
				all.Add(new GPGAchievementMetadata(achievementId, unlockedAchievements.Contains(achievementId)));
			}
			return all;
		}

		public static void showLeaderboard(string leaderboardId)
		{
			long best;
			string shown = bestScores.TryGetValue(leaderboardId, out best) ? "best " + best : "no score";
			Engine.report("[playgames] showLeaderboard " + leaderboardId + ": " + shown);
		}

		public static void showAchievements()
		{
			Engine.report("[playgames] showAchievements: " + unlockedAchievements.Count + " unlocked"
				+ (unlockedAchievements.Count > 0 ? " (" + string.Join(", ", unlockedAchievements) + ")" : ""));
		}
	}

	public class GPGManager : MonoBehaviour
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action userSignedOutEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
		public static event Action<string, bool> unlockAchievementSucceededEvent;
		public static event Action<string, string> unlockAchievementFailedEvent;

		internal static void raiseAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
		}

		internal static void raiseLoadScoresSucceeded(List<GPGScore> scores)
		{
			if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores);
		}

		internal static void raiseUnlockAchievementSucceeded(string achievementId, bool firstTime)
		{
			if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(achievementId, firstTime);
		}

		internal static void raiseUnlockAchievementFailed(string achievementId, string error)
		{
			if (unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(achievementId, error);
		}
	}
}
