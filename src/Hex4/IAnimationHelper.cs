/*
 * Adds a delayed animation for an index and a list of affected indices, with baseDelay defaulting
 * to 0.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4 {
    public interface IAnimationHelper {

        void AddDelayedAnimation(int index, IList<int> affectedIndices, float animationDelay, float baseDelay = 0);
    }
}
