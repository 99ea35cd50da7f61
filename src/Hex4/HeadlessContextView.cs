/*
 * An abstract base view that creates its context in Awake through a factory method that each
 * subclass supplies. GetContext and context both return that same field. The file also defines a
 * stub root view. Its type is None, it returns a fresh empty dictionary of prefabs on each read,
 * and it creates no sub views.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
    public abstract class HeadlessContextView : HeadlessMediatableView, IHeadlessContextView
    {
        /// <summary>
        /// Stays null until Awake runs.
        /// </summary>
        protected IHeadlessHex4Context _context;

        public IHex4Context GetContext ()
        {
            return _context;
        }

        public IHeadlessHex4Context context
        {
            get
            {
                return _context;
            }
        }

        /// <summary>
        /// An override must call base.Awake, or _context is never set.
        /// </summary>
        public virtual void Awake ()
        {
            _context = CreateContext ();
        }

        protected abstract IHeadlessHex4Context CreateContext ();
        public IUIRootView[] GetUIRootViews ()
        {
            // Each call returns a new one-element array holding a new stub root view.
            return new IUIRootView[]{ new HeadlessUIRootView () };
        }
    }

    public class HeadlessUIRootView : IUIRootView
    {
        public UIScreenTypeId rootType
        {
            get
            {
                return UIScreenTypeId.None;
            }
        }
        public IDictionary<string , IMediatableView> attachedPrefabs
        {
            get
            {
                return new Dictionary<string, IMediatableView> ();
            }
        }

        /// <summary>
        /// Logs the prefab id and returns null, so callers must handle a missing sub view.
        /// </summary>
        public IMediatableView CreateSubView (string prefabId)
        {
            Log.Info ("IGNORING SUB VIEW CREATION " + prefabId);
            return null;
        }
    }

}
