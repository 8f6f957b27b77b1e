/*
 * Pulls bouncy coins toward this object each physics step, but only when either saved flag is set;
 * otherwise the component destroys itself. Coins join the list through the static coinSpawned
 * event, and any entry that is destroyed or inactive is dropped from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinMagnet : MonoBehaviour
{
	private List<Rigidbody> coins;
	private Vector3 currentPosition;
	private float speed = 400f;
	public int count;

	private void Awake()
	{
		if(!SaveManager.loadValueBool("coinmagnet") && !SaveManager.loadValueBool("coinmagne_FREE"))	{
			Destroy(this);
		}

		coins = new List<Rigidbody>(100);
		// Removing before adding keeps a second Awake from subscribing AddCoin twice.
		CollectableBouncyCoin.coinSpawned -= AddCoin;
		CollectableBouncyCoin.coinSpawned += AddCoin;
	}
	
	public void AddCoin(GameObject _object)
	{
		coins.Add(_object.rigidbody);
	}

	private void OnDestroy()
	{
		CollectableBouncyCoin.coinSpawned -= AddCoin;
	}

	void FixedUpdate()
	{
		currentPosition = transform.position;

		count = coins.Count;

		// Update the physics engine with the coins forces,
		for (int i = coins.Count - 1; i >= 0; i--)
		{
			if(coins[i] != null && coins[i].gameObject.activeSelf)
			{
				Vector3 force = currentPosition - coins[i].transform.position;
				// The force grows with distance: a coin 10 units away with a 0.02 step gets 10 ×
				// 400 × 0.02 = 80.
				coins[i].AddForce(force * speed * Time.fixedDeltaTime);
			}
			else
			{
				// The loop runs backward, so removing this entry leaves the indexes still to visit
				// unchanged.
				coins.Remove(coins[i]);
			}
		}
	}
}
