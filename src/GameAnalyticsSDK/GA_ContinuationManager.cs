/*
 * Declares a private holder that pairs an enumerator routine with a function reporting when it is
 * done, both fixed at construction through private setters.
 */
namespace GameAnalyticsSDK
{
    using System;
    using System.Collections;

    public static class GA_ContinuationManager
    {
        private class EditorCoroutine
        {
            public EditorCoroutine(IEnumerator routine, Func<bool> done)
            {
                Routine = routine;
                Done = done;
            }

            public IEnumerator Routine { get; private set; }
            public Func<bool> Done { get; private set; }
            public Action ContinueWith { get; private set; }
        }
    }
}
