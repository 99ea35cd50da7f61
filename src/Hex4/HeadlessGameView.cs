/*
 * Game container view for headless runs. Its inherited Awake creates a HeadlessGameContext.
 * subviews returns null, and Show and Hide do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
    public class HeadlessGameView : HeadlessContextView, IGameContainerView
    {
        public IList<IManagedSubview> subviews
        {
            get
            {
                return null;
            }
        }

        protected override IHeadlessHex4Context CreateContext ()
        {
            return new HeadlessGameContext (this);
        }
        
        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
