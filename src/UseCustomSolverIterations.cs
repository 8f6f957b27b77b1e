/*
 * Applies the inspector-set solver iteration count to this object's rigidbody at Awake, when one
 * exists.
 */
using UnityEngine;

public class UseCustomSolverIterations : MonoBehaviour {

	[SerializeField]
	private int solverIterations = 1;
	
	private void Awake () 
	{
		if( rigidbody != null )
		{
			rigidbody.solverIterationCount = solverIterations;
		}
	}
}
