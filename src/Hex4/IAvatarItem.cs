/*
 * Avatar item record: settable skill ids, names, icon and description texts and an anim code, plus
 * methods that derive the avatar id, the avatar type and a list of int buffs.
 */
namespace Alsanor.Hex4 {
    public interface IAvatarItem : IUpdateable {

        int id { get; set; }

        int skill_type { get; set; }

        int skill_id { get; set; }

        int skill_id_2 { get; set; }

        int skill_id_3 { get; set; }

        string attach_name { get; set; }

        string item_name { get; set; }

        string icon_name { get; set; }

        string item_des_key { get; set; }

        string item_des { get; set; }

        int anim { get; set; }

        int GetAvatarID();

        int GetAvatarType();

        System.Collections.Generic.List<int> GetBuffList();
    }
}
