/*
 * Picks a random subset of the inherited prefab entries, and loads or activates only those. Awake
 * clamps the item counts and builds activationList. Loading then runs either as a coroutine over
 * several frames or all at once through forceInstantLoad, and dispatchComplete signals the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class RandomizedPrefabLoader : PrefabLoader
{
    protected List<int> activationList;
    [SerializeField]
    protected int minItemCount = 1;
    [SerializeField]
    protected int maxItemCount = 1;

    public void setItemCounts ( int minCount, int maxCount )
    {
        minItemCount = minCount;
        maxItemCount = maxCount;
    }

    public void Awake ()
    {
        if ( Application.isPlaying )
        {
            // Min is clamped to [0, max], and then max is clamped to [min, prefab count]. For
            // example, min 3 and max 8 with 5 prefabs gives 3 and 5.
            minItemCount = Mathf.Clamp ( minItemCount, 0, maxItemCount );
            maxItemCount = Mathf.Clamp ( maxItemCount, minItemCount, prefabData.Length );
            setIndexListing ();
        }
    }

    private void setIndexListing ()
    {
        activationList = new List<int> ( prefabData.Length );

        for ( int i = 0; i < prefabData.Length; i++ )
            activationList.Add ( i );

        // The int overload of Random.Range excludes the upper bound, hence the + 1: with min 2 and
        // max 5 the count is 2, 3, 4 or 5.
        int count = UnityEngine.Random.Range ( minItemCount, maxItemCount + 1 );

        // Random removal leaves the surviving indices in their original order.
        while ( activationList.Count > count )
            activationList.RemoveAt ( UnityEngine.Random.Range ( 0, activationList.Count ) );

        // Count is one past the top index and marks that nothing has been loaded yet.
        lastLoadedIndex = activationList.Count;
    }

    public override void activateAllLoaded ()
    {
        for ( int i = activationList.Count - 1; i > -1; i-- )
            prefabData[activationList[i]].activate ();

        Destroy ( this );
    }

    public override void startDelayedLoading ()
    {
        StartCoroutine ( loadOneByOne () );
    }

    public override void forceInstantLoad ()
    {
        StopAllCoroutines ();

        if ( lastLoadedIndex >= activationList.Count )      
            lastLoadedIndex = ( activationList.Count - 1 );

        // Together, the two loops activate every listed entry from the top index down. With 4
        // entries and lastLoadedIndex 2, the first loop does 3 and the second does 2, 1, 0.
        for ( int i = ( activationList.Count - 1 ) ; i > lastLoadedIndex ; i-- )         
            prefabData[activationList[i]].activate ();

        for ( int i = lastLoadedIndex ; i > -1 ; i-- )
        {
            prefabData[activationList[i]].activate ();
            lastLoadedIndex = i;
        }

        dispatchComplete ();
    }

    protected override IEnumerator loadOneByOne ()
    {
        int lastIndex = ( activationList.Count - 1 );

        if ( lastIndex > -1 )
        {
            prefabData[activationList[lastIndex]].load ( false );
            lastLoadedIndex = lastIndex;

            for ( int i = ( lastIndex - 1 ) ; i > -1 ; i-- )
            {
                // Yielding before each even index spreads loading to about two entries per frame.
                // With 5 entries, 4 and 3 load at once, 2 and 1 load on the next frame, and 0
                // loads on the frame after.
                if ( i % 2 == 0 )
                    yield return null;

                prefabData[activationList[i]].load ( false );
                lastLoadedIndex = i;
            }
        }

        dispatchComplete ();
    }
}
