using System;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Gives the dispatched view the mediators registered for its type (GetViewType) in this
    /// context: each is made, handed the view, injected and registered, and kept in the cache.
    /// The view's sub views (view.Mediate, and the views inside its prefab) are mediated in this
    /// context too, and when the view is cleaned up its mediators are removed. A null view (e.g.
    /// from a headless root view) is skipped.
    /// </summary>
    public class MediateView : Command
    {
        [Inject]
        public IMediatableView view { get; set; }

        [Inject]
        public IMediatorMapping mediatorMap { get; set; }

        [Inject]
        public IMediatorCache mediatorCache { get; set; }

        [Inject]
        public MediateViewSignal mediateView { get; set; }

        public override void Execute()
        {
            if (view == null)
            {
                return;
            }

            IMediatableView mediatedView = view;
            IMediatorCache cache = mediatorCache;
            MediateViewSignal subViewSignal = mediateView;
            List<IMediator> mediators = new List<IMediator>();

            mediatedView.cleanUp += () =>
            {
                for (int i = mediators.Count - 1; i >= 0; i--)
                {
                    // A mediator that RemoveAll already took out has had its OnRemove.
                    if (cache.mediators.Contains(mediators[i]))
                    {
                        cache.Remove(mediators[i]);
                        mediators[i].OnRemove();
                    }
                }
            };
            foreach (Type mediatorType in mediatorMap.GetMediatorTypes(mediatedView.GetViewType()))
            {
                IMediator mediator = (IMediator)Activator.CreateInstance(mediatorType, true);
                mediator.SetView(mediatedView);
                injectionBinder.injector.Inject(mediator);
                mediators.Add(mediator);
                cache.Add(mediator);
                mediator.OnRegister();
            }

            // Hooked after the view's own mediators, so sub views the view asked for earlier are
            // mediated once their parent's mediators are in place.
            mediatedView.mediate += subView => subViewSignal.Dispatch(subView);
            // The views inside this view's prefab are mediated with it; a root view's are made and
            // mediated by whoever needs them.
            Component component = mediatedView as Component;
            if (component != null && component.gameObject != null && !(mediatedView is Alsanor.Hex4.IUIRootView))
            {
                foreach (Transform child in component.transform)
                {
                    MediateNested(mediatedView, child);
                }
            }
            mediatedView.Init();
        }

        /// <summary>
        /// The first views on each active path below the view (each mediates its own in turn).
        /// </summary>
        private static void MediateNested(IMediatableView parent, Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            IMediatableView nested = t.GetComponent(typeof(IMediatableView)) as IMediatableView;
            if (nested != null)
            {
                parent.Mediate(nested);
                return;
            }
            foreach (Transform child in t)
            {
                MediateNested(parent, child);
            }
        }
    }
}
