/*
 * Settable x and y, a skill and a BoostType for one boost purchase.
 */
namespace Alsanor.Hex4 {
    public interface IBoostPurchase {

        int x { get; set; }

        int y { get; set; }

        ISkill skill { get; set; }

        BoostType type { get; set; }
    }
}
