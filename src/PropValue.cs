/*
 * Holds a prop's score value, which is 50 until setValue replaces it. die does nothing here.
 */
using UnityEngine;

public class PropValue : MonoBehaviour {

    [SerializeField] private int scoreValue = 50;

	public void die(){
	}

	public void setValue(int _scoreValue){
		scoreValue = _scoreValue;
	}
	
	public int getValue(){
		return(scoreValue);
	}
}
