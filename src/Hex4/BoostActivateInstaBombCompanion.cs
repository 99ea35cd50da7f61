/*
 * Places an activated bomb using the base placement check. The check's result is also stored in
 * the injected ReturnValue, where the code that supplied it can read whether placement was
 * allowed.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
    public class BoostActivateInstaBombCompanion : BoostPlaceSpecialCompanion
    {
        [Inject]
        public ReturnValue<bool> processResult { get; set; }

        protected override bool CanPlaceSpecial(int index)
        {
            processResult.value = base.CanPlaceSpecial(index);
            return processResult.value;
        }

        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitBomb(item, index);
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
