/*
 * Mediatable background view: sets the background from a path, toggles editor mode, sets a color,
 * and turns a last-hurrah animation on or off.
 */
using Alsanor.Strange.Mediators;
using Alsanor.Utils;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4 {
    public interface IBackgroundView : IMediatableView {

        void SetBackground(string path);

        void SwitchToEditorMode(bool activated);

        /// <summary>
        /// Takes Alsanor.Utils.Math.Vector4&lt;float&gt;, not a UnityEngine type.
        /// </summary>
        void SetBackgroundColor(Vector4<float> color);

        void SetLastHurrahBackgroundAnimation(bool active);
    }
}
