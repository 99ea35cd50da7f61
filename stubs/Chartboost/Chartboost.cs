// Stand-in for the Chartboost ads SDK (ChartboostSDK): an ad service is not rebuilt; the settings are kept and no ad is shown.
namespace ChartboostSDK
{
	public static class Chartboost
	{
		public static bool autoCacheAds { get; private set; }
		public static bool shouldPrefetchVideoContent { get; private set; }
		public static bool shouldRequestInterstitialsInFirstSession { get; private set; }

		public static void setAutoCacheAds(bool value) { autoCacheAds = value; }
		public static void setShouldPrefetchVideoContent(bool value) { shouldPrefetchVideoContent = value; }
		public static void setShouldRequestInterstitialsInFirstSession(bool value) { shouldRequestInterstitialsInFirstSession = value; }
	}
}
