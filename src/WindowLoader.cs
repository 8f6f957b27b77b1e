/*
 * Chooses the window prefab from the device performance tier and platform on the first request.
 * Every instance then returns that cached choice.
 */
using System;
using UnityEngine;


public class WindowLoader : PrefabReplacer
{
    private static GameObject myPrefab;
    private static Boolean checkOnce = true;

    public override GameObject getPrefab () 
    {
        if ( checkOnce )
        {
            checkOnce = false;

            // Above tier 1, Android gets the low-quality prefab and other platforms get the
            // high-quality one; at tier 1 or below, the super-low-quality prefab is used.
            if ( TheDevice.performanceTier > 1 )
            {
                if ( Application.platform == RuntimePlatform.Android )
                    myPrefab = (GameObject) Resources.Load ( "OfficeProps/ob_window_lowquality", typeof ( GameObject ) );
                else
                    myPrefab = (GameObject) Resources.Load ( "OfficeProps/ob_window_highquality", typeof ( GameObject ) );
            }
            else 
                myPrefab = (GameObject) Resources.Load ( "OfficeProps/ob_window_super_lowquality", typeof ( GameObject ) );
        }

        return myPrefab;
    }
}
