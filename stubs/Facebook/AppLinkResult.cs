// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the app-link answer that FB gives without a network, empty links.
namespace Facebook.Unity
{
    internal sealed class AppLinkResult : IAppLinkResult
    {
        private AppLinkResult(string url, string targetUrl)
        {
            Url = url;
            TargetUrl = targetUrl;
        }

        public string Url { get; private set; }
        public string TargetUrl { get; private set; }

        public static AppLinkResult NotAvailable()
        {
            return new AppLinkResult(string.Empty, string.Empty);
        }
    }
}
