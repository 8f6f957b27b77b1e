/*
 * Replaces the usual debris break with a burst of pooled coins when coins are switched on and the
 * shared bag says so. The switch and the bag are static, so every file cabinet shares them.
 * createCoinShuffle must run before any die call made while coins are on, because die draws from
 * the bag.
 */
using UnityEngine;

public class CustomFileCabinetBreakEffect : PropBreakEffect {
    private static ShuffleBag<bool> isCoinDoubled;
    private static ShuffleBag<bool> currentShuffle;
    private static bool coinsAllowed;
    static ShuffleBag<bool> isCoin = null;
	
	public override void die () {
        // Coins need both the global switch and a true draw from the bag. Otherwise the normal
        // debris break from the base class runs.
        if (coinsAllowed && isCoin.getNext()) {
            // Integer Random.Range excludes its upper bound, so two to five coins spawn.
            int amount = Random.Range(2, 6);
            Vector3 origin = new Vector3(this.gameObject.transform.position.x, 5.5f, this.gameObject.transform.position.z);
            for (int i = 0; i < amount; i++) {
                Vector3 target = origin + Random.insideUnitSphere; // using relative only to center

                GameObject coin = PropBreakPool.borrow("breakCoin", target, Quaternion.identity);

                coin.rigidbody.AddExplosionForce(10, origin, Random.Range(10, 20), 2, ForceMode.Impulse);
                coin.rigidbody.AddRelativeTorque(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)) * Random.Range(5, 100));
            }
        } else {
            base.die();
        }
	}

    public static void enableCoins() {
        coinsAllowed = true;
    }

    public static void disableCoins() {
        coinsAllowed = false;
    }

    public static void createCoinShuffle(int trueCOunt, int falseCount) {
        isCoin = null;
        isCoin = new ShuffleBag<bool>(20);
        isCoin.Add(true, trueCOunt);
        isCoin.Add(false, falseCount);
        isCoin.shuffleAll();
    }
}
