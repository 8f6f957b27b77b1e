using UnityEngine;

public class InstantiateObj : MonoBehaviour 
{
	[SerializeField]
	GameObject prefab;

	void Update () 
	{
		if (Input.GetKeyUp (KeyCode.I)) 
		{
			GameObject instance = Instantiate (prefab) as GameObject;
			Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// Flattened to z = 0 so every spawn sits on one plane.
			position.z = 0;
			instance.transform.position = position;
			instance.transform.parent = this.transform;

		} 
		if (Input.GetKeyUp (KeyCode.B)) 
		{
			StaticBatchingUtility.Combine (gameObject);
		}
	}


}
