/*
 * Avatar item catalog keyed by int id, with a localization service, lookup by id, the items for a
 * list of got ids, and per-avatar item states.
 */
namespace Alsanor.Hex4 {
    public interface IAvatarItemDic : IUpdateable {

        ILocalizationService localizationService { get; set; }

        System.Collections.Generic.IDictionary<int, IAvatarItem> avatarItems { get; }

        IAvatarItem GetAvatarItemByID(int itemID);

        System.Collections.Generic.List<IAvatarItem> GetAvatarGotItems(System.Collections.Generic.IList<int> gotItemsID);

        /// <summary>
        /// Returns each IAvatarItem paired with a bool, computed from an avatar and the list of got
        /// ids.
        /// </summary>
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<IAvatarItem, bool>> GetAvatarItemState(ICharacterInfo avatar, System.Collections.Generic.IList<int> gotItemsID);
    }
}
