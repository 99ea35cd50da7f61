// Stand-in for the Facebook SDK for Unity (Facebook.Unity): never logged in, no network; app-link requests answer "no link" at once.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        /// <summary>The link the app was opened with. Nothing opens this app through a link, so it is empty.</summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            if (callback != null)
            {
                callback(AppLinkResult.NotAvailable());
            }
        }

        public static class Mobile
        {
            /// <summary>The link the app was installed through. There is none without the network, so it is empty.</summary>
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                if (callback != null)
                {
                    callback(AppLinkResult.NotAvailable());
                }
            }
        }
    }
}
