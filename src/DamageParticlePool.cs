/*
 * Keeps a fixed set of preloaded particle systems per effect name and plays them by name through
 * the static Execute. The systems are created at Awake under a parent parked far off-screen. Each
 * pool is a queue used round-robin: Execute takes the oldest system, moves and restarts it, and
 * puts it back. With three systems per name, a fourth hit reuses the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DamageParticlePool : MonoBehaviour {

	Dictionary<string, Queue<ParticleSystem> > pools;
	
	/// <summary>
	/// Set by Awake and cleared on destroy; Execute does nothing while it is null.
	/// </summary>
	static DamageParticlePool instance;
	GameObject poolParent;
	
	string poolsPath = "Effects/ParticleHit/";
	int poolSize = 3;
	
	static Vector3 storagePosition = new Vector3(-9999,-9999,-9999);
	
	string[] itemList = new string[]{
		"ParticleHit_White",
		"ParticleHit_DarkGrey",
		"ParticleHit_Grey",
		"ParticleHit_Red",
		"ParticleHit_Turquoise",
		"ParticleHit_Wood",
	};
	
	public void Awake () {
		
		poolParent = new GameObject("DamageParticles");
		poolParent.transform.position = storagePosition;
		
		instance = this;
		
		pools = new Dictionary<string, Queue<ParticleSystem> >();
				
		foreach(string s in itemList)
		{
			addItem(s);
		}
	}
	
	private void addItem(string name)
	{	
		GameObject prefab = LoadPrefab(name);
		// Dictionary.Add throws on a duplicate key, so itemList entries must be unique.
		pools.Add(name, new Queue<ParticleSystem>(poolSize));
		
		for(int i=0;i<poolSize;i++)
		{
			GameObject go = InstantiateElement(prefab);
			go.transform.parent = poolParent.transform;
			go.transform.position = storagePosition;
			
			pools[name].Enqueue(go.GetComponent<ParticleSystem>());
			go.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	GameObject LoadPrefabAs( string prefabname, string name)
	{
		return (GameObject)Resources.Load(poolsPath + prefabname);
	}

	GameObject LoadPrefab( string name )
	{
		return (GameObject)Resources.Load(poolsPath + name);
	}
	
	GameObject InstantiateElement( GameObject prefab )
	{
		GameObject go = (GameObject)Instantiate(prefab,storagePosition,Quaternion.identity);
		go.name = prefab.name;
		return go;
	}
	
	public static void Execute(string name, Vector3 position)
	{
		if (instance != null) 
		{
			if (instance.pools.ContainsKey(name) && instance.pools[name].Count > 0)
			{
				ParticleSystem eff = instance.pools[name].Dequeue();
				eff.transform.position = position;
				
				// A system that is still active is rewound to time 0 instead of being activated
				// and played again.
				if (eff.gameObject.activeSelf) eff.time = 0;
				else
				{
					eff.gameObject.SetActive(true);
					eff.Play();
				}
				
				instance.pools[name].Enqueue(eff);
			}
			else
			{
				Debug.Log("no such particles ");
			}
		}
	}
}
