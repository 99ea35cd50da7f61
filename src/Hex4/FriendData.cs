namespace Alsanor.Hex4
{
    /// <summary>
    /// A friend or ranked player as the game server lists them (the "content" entries of the
    /// friend, rank and search answers). RankData fills it from JSON by these names.
    /// </summary>
    public class FriendData
    {
        public string uid;
        public string fb_id;
        public string name;
        public int avatar;
        public int level;
        public int stars;
        public int rank;
        public bool is_local;
    }
}
