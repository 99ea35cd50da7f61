/*
 * Root view that is both a context view and a mediatable view, is told when the app starts, and
 * exposes the background, UI-animation and gacha-debug views.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4 {
    public interface IAppView : IContextView, IMediatableView {
        
        void AppStarted();

        IMediatableView backgroundView { get; }
        
        IMediatableView uiAnimation_ugui { get; }

        IGachaDebugView gachaDebugView { get; }
    }
}
