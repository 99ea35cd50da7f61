/*
 * The view side of a view–mediator pairing. It exposes an id, lifecycle calls and mediate and
 * cleanUp events, and reports its runtime Type through GetViewType.
 */
using System;

namespace Alsanor.Strange.Mediators
{
    public interface IMediatableView
    {
        string viewId { get; set; }
		
        event Action<IMediatableView> mediate;

        event Action cleanUp;

        void Init();

        void Mediate(IMediatableView view);

        void Remove();

        Type GetViewType();
    }
}
