/*
 * One avatar animation record with settable ids and names, a layer dictionary keyed by int, and
 * lookups for frame, flash and per-item layers.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4 {
    public interface IAvatarAnimation : IUpdateable {

        int id { get; set; }

        string conditon { get; set; }

        string name { get; set; }

        int avatar { get; set; }

        int type { get; set; }

        int space { get; set; }

        int reward_id { get; set; }

        /// <summary>
        /// The dictionary has only a getter, so callers can change its entries but can't replace
        /// the dictionary itself.
        /// </summary>
        Dictionary<int, IAnimationLayer> animationLayers { get; }

        Dictionary<int, IAnimationLayer> GetFrameAnimation(List<int> itemIDs, int miniID);

        IAnimationLayer GetFlashAnimation();

        IAnimationLayer GetAnimationLayerByItemID(int id);
    }
}
