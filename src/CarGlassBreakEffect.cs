using UnityEngine;

/// <summary>
/// Breaks a glass target into pooled shard pieces with an outward burst, then shows the target
/// object.
/// </summary>
public class CarGlassBreakEffect : MonoBehaviour {
	[SerializeField] private Transform targetObject;
    public string pieceObjectBase;

    //Sound
    string deprisAudio = "WindowBreak";

    //How many pieces should break off of us
    [SerializeField] private int m_minPieceAmount = 1; //How many pieces should break off of us
	[SerializeField] private int m_maxPieceAmount = 3; //How many pieces should break off of us	
	
	public int minPieceAmount {
		get { return m_minPieceAmount; }
		set { m_minPieceAmount = value; }
	}
	
	public int maxPieceAmount {
		get { return m_maxPieceAmount; }
		set { m_maxPieceAmount = value; }
	}
	
	public virtual void die(){		
		// The int overload of Random.Range excludes the maximum, so limits of 1 and 3 give 1 or 2
		// pieces.
		int amount = Random.Range(m_minPieceAmount, m_maxPieceAmount);

        //Play sound
        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, deprisAudio));

        //Create glassshards
        for (int i = 0; i < amount; i++)
        {
            Vector3 origin = targetObject.position + Random.insideUnitSphere; // using relative only to center
            // The piece name is the base plus a suffix of 0, 1 or 2, so three pooled variants must
            // exist for each base.
            GameObject piece = PropBreakPool.borrow(pieceObjectBase + Random.Range(0, 3), origin, Quaternion.identity);

            // The pool may return null, and such a piece is skipped.
            if (piece != null)
            {
                piece.rigidbody.AddExplosionForce(Random.Range(50, 150), targetObject.position, 5, 0.3f, ForceMode.Impulse);
            }
        }
		
		targetObject.gameObject.SetActive(true);
	}

    public void setPieceLimits(int min, int max) {
        m_minPieceAmount = min;
        m_maxPieceAmount = max;
        // Performance tier 1 overrides any requested limits with 1 and 2, which always gives
        // exactly one piece.
        if (TheDevice.performanceTier == 1) {
            m_minPieceAmount = 1;
            m_maxPieceAmount = 2;
        }
    }

}
