/*
 * The app view for headless runs. It meets IAppView with empty or null members, and its inherited
 * Awake creates a HeadlessAppContext.
 */
using UnityEngine;
using strange.extensions.context.api;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
    public class HeadlessAppView : HeadlessContextView, IAppView
    {
        /// <summary>
        /// A public field, read back through gachaDebugView.
        /// </summary>
        public GachaDebugView _gachaDebugView;

        public IMediatableView[] editorViews
        {
            get
            {
                return null;
            }
        }

        public IMediatableView uiAnimation_ugui
        {
            get
            {
                return null;
            }
        }

        public IGachaDebugView gachaDebugView
        {
            get
            {
                return _gachaDebugView;
            }
        }

        /// <summary>
        /// Returns a new HeadlessMediatableView on every read, so two reads never give the same
        /// object.
        /// </summary>
        public IMediatableView backgroundView
        {
            get
            {
                return new HeadlessMediatableView();
            }
        }

        protected override IHeadlessHex4Context CreateContext ()
        {
            return new HeadlessAppContext (this);
        }
        
        public void AddGame(string resourceName)
        {
        }

        public void AppStarted()
        {
        }

        /// <summary>
        /// Returns null, so callers get no root view from this method. GetUIRootViews on the base
        /// class returns a stub instead.
        /// </summary>
        public IUIRootView GetUIRootView()
        {
            return null;
        }
    }
}
