// Stand-in for the Google Play Games plug-in (GooglePlayGames): no Play Games service here, so the player is never signed in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform _instance = new PlayGamesPlatform();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get { return _instance; }
        }

        public bool IsAuthenticated()
        {
            return false;
        }
    }
}
