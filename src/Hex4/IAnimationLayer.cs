/*
 * Settable animation name, layer, item_id and fpaps for one animation layer.
 */
namespace Alsanor.Hex4 {

    public interface IAnimationLayer {

        string animationName { get; set; }

        int layer { get; set; }

        int item_id { get; set; }

        int fpaps { get; set; }

    }
}
