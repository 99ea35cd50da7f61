using UnityEngine;

namespace Alsanor.Hex4
{
    /// <summary>
    /// A Facebook friend (or the local player) as the world map shows them: picture and furthest
    /// level; position is set by the map to the node of that level.
    /// </summary>
    public class FacebookUserViewData
    {
        public string facebookId;
        public Sprite facebookPicture;
        public int maxLevelIndex;
        public bool isLocalPlayer;
        public Vector3 position;
    }
}
