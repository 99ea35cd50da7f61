/*
 * Base view that builds its context after Unity's first frame. Awake starts a coroutine that waits
 * for end of frame and runs GetContext through a ThreadedAction. Once that completes, it calls
 * StartSync on the result and then ContextStarted. Subclasses supply GetContext and
 * ContextStarted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;

namespace Alsanor.Hex4 {

    public abstract class ContextView : MediatableView, IUIRootView, IContextView
    {
        private IHex4Context _context;

        public UIScreenTypeId rootType
        {
            get { return UIScreenTypeId.GameObject; }
        }

        public IDictionary<string, IMediatableView> attachedPrefabs
        {
            // Returns a new empty dictionary on every get, so entries a caller adds are not kept.
            get { return new Dictionary<string, IMediatableView>(); ; }
        }

        public IMediatableView CreateSubView(string prefabId)
        {
            return ViewUtilitites.CreateSubView(prefabId, gameObject);
        }

        /// <summary>
        /// Overrides the base Awake without calling it.
        /// </summary>
        protected override void Awake()
        {
            StartCoroutine(InitContext());
        }

        private IEnumerator InitContext()
        {
            // Wait for another frame till unity is initialized
            yield return new WaitForEndOfFrame();
            
            ThreadedAction startContextAction = new ThreadedAction(StartContext);

            // GetContext must have set _context by this point; a null result makes the StartSync
            // call below throw.
            yield return StartCoroutine(startContextAction.WaitForComplete());

            _context.StartSync();
            ContextStarted();
            yield return null;
        }

        public abstract IHex4Context GetContext();

        private void StartContext()
        {
            _context = GetContext();
        }

        public void SetTargetFrameRate(int targetFrameRate)
        {
            Application.targetFrameRate = targetFrameRate;
            // At 30 fps or lower, screen sleep goes back to the system setting. Higher rates leave
            // sleepTimeout unchanged.
            if (targetFrameRate <= 30)
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
        }
        
        public abstract void ContextStarted();
    }
}
