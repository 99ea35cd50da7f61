/*
 * Specialises the companion placement boost so that the special item it places is set up as a
 * bullet bomb at the chosen index.
 */
using Entitas;

namespace Alsanor.Hex4 {
    public class BoostReplaceTriLineCompanion : BoostPlaceSpecialCompanion {
        public BoostReplaceTriLineCompanion() {}

        protected override void InitSpecial(Entity item, int index) {
            itemFactory.InitBulletBomb(item, index);
        }
    }
}
