using UnityEngine;

/// <summary>
/// Stores the prop type on the object for later lookup, such as the tutorial targeting.
/// </summary>
public class PropTypeComponent :  MonoBehaviour {
	
	//this was saved per prefab, but due to changes in the pipeline
	//it is saved upon adding the component instead
	public PropType myType;

	public PropTypeComponent(){}

}
