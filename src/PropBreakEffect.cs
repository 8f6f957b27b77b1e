using UnityEngine;

/// <summary>
/// Spawns pooled fragments and, every coinDivider breaks, a coin when a prop breaks. Fragment
/// counts are capped across the whole scene.
/// </summary>
public class PropBreakEffect : MonoBehaviour {

    //Sound
    [SerializeField] string deprisAudio = "Debris";
    public string pieceObjectBase;

    //How many pieces should break off of us
    [SerializeField] private int m_minPieceAmount = 1; //How many pieces should break off of us
    [SerializeField] private int m_maxPieceAmount = 3; //How many pieces should break off of us	

    static int maximumFragments;
    static int fragmentsInScene;

    public static void setMaximumFragmentsInScene(int _max) {
        maximumFragments = _max;
    }

    public int minPieceAmount
    {
        get { return m_minPieceAmount; }
        set { m_minPieceAmount = value; }
    }

    public int maxPieceAmount
    {
        get { return m_maxPieceAmount; }
        set { m_maxPieceAmount = value; }
    }

    public virtual void die()
    {
        int amount = Random.Range(m_minPieceAmount, m_maxPieceAmount); //How many pieces should break off of us
        //Position from where the stuff "springs" out, should be in the center of the old-root-prop that is now breaking
        Vector3 origin = new Vector3(transform.position.x, 5.5f, transform.position.z); // using relative only to center

        //Coin spawning
        SpawnCoin(transform.position);

        // Debris audio is shared across all props and plays at most once per nextAllowedTimeStep
        // seconds, so many breaks at once play one sound.
        if ((Time.time > nextAllowedAudioTime)){
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, deprisAudio));
            nextAllowedAudioTime = Time.time + nextAllowedTimeStep;
        }


        // A prop with no fragment base still plays audio and may drop a coin.
        if (pieceObjectBase == null || pieceObjectBase == string.Empty) {
            return;
        }

        // A maximum of zero or less means there is no cap. Otherwise the count is trimmed, for
        // example a maximum of 40 with 38 in the scene allows only 2.
        if (maximumFragments > 0) {
            int availableSpace = maximumFragments - fragmentsInScene;
            if (availableSpace < 1) return;
            if (amount > availableSpace) amount = availableSpace;
        }
		//Create multiple debris
		for (int i = 0; i < amount; i++)
		{			
		    // Yaw of 10 to 900 degrees scattered around the origin, at a radius of 0.1 to 1.
		    Vector3 target = origin + Quaternion.Euler(0, Random.Range(1f, 90f) * 10, 0) *Vector3.forward * Random.Range(0.1f, 1f);
            GameObject fragment = PropBreakPool.borrow(pieceObjectBase + Random.Range(0, 3), target, Quaternion.identity);
			
			if(fragment != null)
            {
                fragmentsInScene++;
                // The shared count drops again when the fragment is destroyed, which frees room
                // under the cap.
                fragment.AddComponent<EventWhenDestroyed>().isBeingDestroyed += fragmentDestroyed;
                fragment.rigidbody.AddExplosionForce(Random.Range(100, 200), origin, 30, 2, ForceMode.Impulse);
            }
		}
    }
    static void fragmentDestroyed(EventWhenDestroyed _signalingComponent) {
        fragmentsInScene--;
    }

    public static readonly string coinBreak = "breakCoin";
    public static int coinDivider = 2;
    static int CoinCount;

    void SpawnCoin(Vector3 defaultPosition) {
        if(CoinSpawner.areCoinsAllowed) {
            CoinCount++;
            // With a coinDivider of 2, every second break across all props drops a coin. A divider
            // of zero would throw.
            if ((CoinCount % coinDivider)== 0) {

                Vector3 target = defaultPosition + Random.insideUnitSphere; // using relative only to center

                GameObject coin = PropBreakPool.borrow(coinBreak, target, Quaternion.identity);
                coin.rigidbody.AddExplosionForce(Random.Range(5, 10), defaultPosition, 30, 2, ForceMode.Impulse);
            }
        }
    }

    static float nextAllowedAudioTime;
    static float nextAllowedTimeStep = 0.1f;

    public static void setMinimumTimeForDeprisAudio(float _minTime) {
        nextAllowedTimeStep = _minTime;
    }
    public void setPieceLimits(int min, int max) {
        m_minPieceAmount = min;
        m_maxPieceAmount = max;
        // Performance tier 1 always gives exactly one piece, because the maximum of 2 is excluded.
        if (TheDevice.performanceTier == 1) {
            m_minPieceAmount = 1; 
            m_maxPieceAmount = 2;
        }
    }
}
