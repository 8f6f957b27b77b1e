/*
 * Works like the random prefab loader, but can skip the whole group for a room. Each load or
 * activate entry point first runs checkWaterCoolerAllowance. That check sets skipThis in Endless
 * and Pointless modes and, once per instance, for certain high room numbers. A skipped group loads
 * and activates nothing, but it still reports completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class WaterCoolerPrefabLoader : RandomizedPrefabLoader
{
    private Boolean skipThis;
    private Boolean checkedWaterCoolerAllowance;

    public void setItemCounts ( Int32 minCount, Int32 maxCount )
    {
        minItemCount = minCount;
        maxItemCount = maxCount;
    }

    public void Awake ()
    {
        if ( Application.isPlaying )
        {
            minItemCount = Mathf.Clamp ( minItemCount, 0, maxItemCount );
            maxItemCount = Mathf.Clamp ( maxItemCount, minItemCount, prefabData.Length );
            setIndexListing ();
        }
    }

    private void setIndexListing ()
    {
        activationList = new List<Int32> ( prefabData.Length );

        for ( Int32 i = 0; i < prefabData.Length; i++ )
            activationList.Add ( i );

        Int32 count = UnityEngine.Random.Range ( minItemCount, maxItemCount + 1 );

        while ( activationList.Count > count )
            activationList.RemoveAt ( UnityEngine.Random.Range ( 0, activationList.Count ) );

        lastLoadedIndex = activationList.Count;
    }

    public override void activateAllLoaded ()
    {
        checkWaterCoolerAllowance ();

        // A skipped group is not activated, but the component is still destroyed.
        if ( !skipThis )
            for ( Int32 i = activationList.Count - 1; i > -1; i-- )
                prefabData[activationList[i]].activate ();

        Destroy ( this );
    }

    private void checkWaterCoolerAllowance ()
    {
        // The mode test runs on every call, ahead of the once-only room test.
        if ( Lantalin.gameMode == GameMode.Endless || Lantalin.gameMode == GameMode.Pointless )
        {
            skipThis = true;

            return;
        }

        if ( !checkedWaterCoolerAllowance )
        {
            checkedWaterCoolerAllowance = true;

            Room room = Room.getLatestRoom ();

            // With no latest room, nothing is skipped and the check is not retried.
            if ( room != null )
            {
                Int32 roomNumber = room.roomNumber;

                // The rules are tried in order, and later ones still apply to higher rooms. Room
                // 620 is skipped because it is not a multiple of 3. Room 612 passes the first rule
                // but is even, so it is skipped. Room 603 is kept. By these rules, rooms up to 300
                // are never skipped.
                if ( roomNumber > 600 && roomNumber % 3 != 0 )
                    skipThis = true;
                else if ( roomNumber > 500 && roomNumber % 2 == 0 )
                    skipThis = true;
                else if ( roomNumber > 450 && roomNumber % 5 == 0 )
                    skipThis = true;
                else if ( roomNumber > 300 && roomNumber % 10 == 0 )
                    skipThis = true;
            }
        }
    }

    public override void startDelayedLoading ()
    {
        checkWaterCoolerAllowance ();

        if ( skipThis )
        {
            // Completion is reported at once, and no coroutine is started.
            dispatchComplete ();
            return;
        }

        StartCoroutine ( loadOneByOne () );
    }

    public override void forceInstantLoad ()
    {
        checkWaterCoolerAllowance ();

        if ( !skipThis )
        {
            StopAllCoroutines ();

            if ( lastLoadedIndex >= activationList.Count )
                lastLoadedIndex = ( activationList.Count - 1 );

            for ( Int32 i = ( activationList.Count - 1 ) ; i > lastLoadedIndex ; i-- )         
                prefabData[activationList[i]].activate ();

            for ( Int32 i = lastLoadedIndex ; i > -1 ; i-- )
            {
                prefabData[activationList[i]].activate ();
                lastLoadedIndex = i;
            }
        }

        // dispatchComplete runs whether or not the group was skipped.
        dispatchComplete ();
    }
}
