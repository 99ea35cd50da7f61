/*
 * Mediatable view that shows or hides an arrow at an ArrowPostion.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4 {
    public interface IArrowView : IMediatableView {

        void Set(bool visible, ArrowPostion position);
    }
}
