using UnityEngine;

/// <summary>
/// Holder object with no behaviour of its own.
/// </summary>
public class PutUnusedAchievementsHere : MonoBehaviour 
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
