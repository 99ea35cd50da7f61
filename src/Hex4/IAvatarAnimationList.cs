/*
 * Finds an IAvatarAnimation by id, or by avatar id, item ids, mini id and a type string.
 */
namespace Alsanor.Hex4 {
    public interface IAvatarAnimationList : IUpdateable {

        IAvatarAnimation GetAnimationOfType(int avatarID, System.Collections.Generic.List<int> itemIDs, int miniID, string type);

        IAvatarAnimation GetAnimationByID(int id);
    }
}
