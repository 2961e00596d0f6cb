// Stand-in for the ads service, not the real one: a rewarded video that is reported watched to
// the end, and a banner that is shown and removed. Nothing is displayed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public static class Advertisement
    {
        public static bool isBannerShown { get; private set; }

        internal static void Reset()
        {
            isBannerShown = false;
        }

        public static void Show(Action<ShowResult> resultCallback)
        {
            Console.WriteLine("Ad: rewarded video watched to the end");
            resultCallback(ShowResult.Finished);
        }

        public static void ShowBanner()
        {
            Console.WriteLine("Ad: banner shown");
            isBannerShown = true;
        }

        public static void DestroyBanner()
        {
            Console.WriteLine("Ad: banner removed");
            isBannerShown = false;
        }
    }
}
