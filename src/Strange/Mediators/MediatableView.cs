using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// A view on a GameObject that gets mediators through the context's MediateViewSignal.
    /// MediateView hooks the view's mediate event (so Mediate(subView) reaches the same context)
    /// and its cleanUp event (so its mediators are removed with it), then calls Init.
    /// A sub view given to Mediate before this view is itself mediated waits and is passed on as
    /// soon as the hook is there; a sub view is passed on once.
    /// Remove raises cleanUp and destroys the GameObject; a destroyed view raises cleanUp too.
    /// </summary>
    public class MediatableView : MonoBehaviour, IMediatableView
    {
        private Action<IMediatableView> _mediate;
        private readonly List<IMediatableView> _waitingSubViews = new List<IMediatableView>();
        private readonly HashSet<IMediatableView> _handedOn = new HashSet<IMediatableView>();
        private bool _cleanedUp;

        /// <summary>
        /// The prefab id the view was created from (ViewUtilitites.CreateSubView sets it); a view
        /// placed in the scene keeps its GameObject's name.
        /// </summary>
        public string viewId { get; set; }

        public event Action<IMediatableView> mediate
        {
            add
            {
                _mediate += value;
                if (value == null || _waitingSubViews.Count == 0)
                {
                    return;
                }
                IMediatableView[] waiting = _waitingSubViews.ToArray();
                _waitingSubViews.Clear();
                foreach (IMediatableView subView in waiting)
                {
                    _mediate(subView);
                }
            }
            remove
            {
                _mediate -= value;
            }
        }

        public event Action cleanUp;

        protected virtual void Awake()
        {
            if (string.IsNullOrEmpty(viewId))
            {
                viewId = name;
            }
        }

        protected virtual void OnDestroy()
        {
            RaiseCleanUp();
        }

        /// <summary>
        /// Called once the view's mediators are registered.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Asks the context that mediated this view to mediate the sub view as well.
        /// </summary>
        public void Mediate(IMediatableView view)
        {
            if (view == null || !_handedOn.Add(view))
            {
                return;
            }
            if (_mediate != null)
            {
                _mediate(view);
            }
            else if (!_waitingSubViews.Contains(view))
            {
                _waitingSubViews.Add(view);
            }
        }

        public virtual void Remove()
        {
            RaiseCleanUp();
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }

        public Type GetViewType()
        {
            return GetType();
        }

        /// <summary>
        /// Raises cleanUp once: the view's mediators are removed.
        /// </summary>
        protected void RaiseCleanUp()
        {
            if (_cleanedUp)
            {
                return;
            }
            _cleanedUp = true;
            _waitingSubViews.Clear();
            Action handler = cleanUp;
            cleanUp = null;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
