/*
 * Opens a page: on iOS players both strings go to the native Facebook_OpenPage function; on every
 * other platform only the second string is opened as a URL.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class FacebookCustomBinding
{
	[DllImport ("__Internal")]
	private static extern void Facebook_OpenPage(string pageId, string pageName);

    public static void openPage(string appUrl, string webUrl)
    {
	    if(Application.platform == RuntimePlatform.IPhonePlayer)
	    {
		    Facebook_OpenPage(appUrl, webUrl);
        }
        else
        {
            Application.OpenURL(webUrl);
        }
    }
}
