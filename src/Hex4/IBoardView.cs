/*
 * Board view contract that raises drag-start and tap events with an index and a drag event with
 * two ints. It has a settable acceptingInput flag, creates component views from a resource name,
 * and adds touch colliders at x and y for an index.
 */
using System;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;

namespace Alsanor.Hex4 {
    public interface IBoardView : IMediatableView {

        event Action<int> onDragStarted;

        event Action<int, int> onDragged;

        event Action<int> onTapped;

        bool acceptingInput { get; set; }

        /// <summary>
        /// When name is omitted it is null.
        /// </summary>
        IComponentView CreateViewComponent(string resource, string name = null);

        void AddTouchCollider(float x, float y, int index);
    }
}
