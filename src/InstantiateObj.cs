using UnityEngine;

public class InstantiateObj : MonoBehaviour 
{
	[SerializeField]
	GameObject prefab;

	void Update () 
	{
		if (Input.GetKeyUp (KeyCode.I)) 
		{
			GameObject obj = Instantiate (prefab) as GameObject;
			Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// Flattened to z = 0 so every spawn sits on one plane.
			position.z = 0;
			obj.transform.position = position;
			obj.transform.parent = this.transform;

		} 
		if (Input.GetKeyUp (KeyCode.B)) 
		{
			StaticBatchingUtility.Combine (gameObject);
		}
	}


}
