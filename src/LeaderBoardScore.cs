/*
 * Value type holding one leaderboard entry. Because it is a struct, setScore only changes the copy
 * it is called on.
 */
using UnityEngine;

public struct LeaderBoardScore 
{
	public static readonly LeaderBoardScore empty = new LeaderBoardScore(string.Empty, string.Empty, string.Empty, 0);

	string userId;
	string score;
	string userName;
	int rank;

	public LeaderBoardScore(string _userId, string _score, string _name, int _rank)
	{
		userName = _name;
		score = _score;
		userId = _userId;
		rank = _rank;
	}

	public void setScore(string _score)
	{
		score = _score;
	}

	public string getUserId()
	{
		return userId;
	}

	public string getScore()
	{
		return score;
	}

	public string getName()
	{
		return userName;
	}

	/// <summary>
	/// True only for an empty user id, as in empty. A default-constructed value has a null id, so
	/// it returns false here and ToString reports it instead.
	/// </summary>
	public bool IsNUll()
	{
		if(userId == string.Empty)
		{
			return true;
		}
		return false;
	}

	public int getRank()
	{
		return rank;
	}

	public override string ToString()
	{
		if(userId == null)
		{
			return "was null";
		}
		return userId + " " + userName + " " + score + " " + rank.ToString();
	}
}
