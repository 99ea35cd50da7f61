/*
 * Unlocks an achievement by string id and exposes a settable amountAdSpins count.
 */
namespace Alsanor.Hex4 {

    public interface IAchievementsService {

        void Unlock(string id);

        int amountAdSpins { get; set; }

    }
}
