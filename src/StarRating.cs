/*
 * Maps a score to zero to three stars by comparing it with fractions of the level's reference
 * highscore, from a table the static constructor fills once.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public static class StarRating
{
	public const float starRatingOne = 0.25f;
	public const float starRatingTwo = 0.5f;
	public const float starRatingThree = 1f;

	public static Dictionary<string, int> levelHighscore;
	
	static StarRating()
	{
		levelHighscore = new Dictionary<string, int>();
		
		levelHighscore.Add("Level1",  14000);
		levelHighscore.Add("Level2",  10000);
		levelHighscore.Add("Level3",  6100);
		levelHighscore.Add("Level4",  6400);
		levelHighscore.Add("Level5",  5600);
		levelHighscore.Add("Level6",  5700);
		levelHighscore.Add("Level7",  2900);
		levelHighscore.Add("Level8",  3900);
		levelHighscore.Add("Level9",  4500);
		levelHighscore.Add("Level10", 5000);
		levelHighscore.Add("Level11", 5000);
		levelHighscore.Add("Level12", 10000);
		levelHighscore.Add("Level13", 10000);
		levelHighscore.Add("Level14", 10000);
		levelHighscore.Add("Level15", 10000);
		levelHighscore.Add("Level16", 10000);
		levelHighscore.Add("Level17", 10000);
		levelHighscore.Add("Level18", 10000);
		levelHighscore.Add("Level19", 10000);
		levelHighscore.Add("Level20", 10000);
	}

	public static int rate(string levelName, int score)
	{
		int maxScore = 10000;
		// TryGetValue sets maxScore to 0 for a missing key, so 10000 is restored below; null is
		// checked first because the dictionary throws on a null key.
		if (levelName == null || !levelHighscore.TryGetValue(levelName, out maxScore))
		{
			maxScore = 10000;
		}

		// Now decide on the level of stars
		// Three stars
		if (        score     >= (maxScore * starRatingThree))
		{
			return 3;
		}
		// Two stars
		else if (   score     >= (maxScore * starRatingTwo)) 
		{
			return 2;
		}
		// One star
		else if (   score     >= (maxScore * starRatingOne))
		{
			return 1;
		}
		// Zero stars
		else
		{
			return 0;
		}
	}
}
