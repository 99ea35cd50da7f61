/*
 * A mediator bound to a view through SetView, with register and remove hooks.
 */
using System;

namespace Alsanor.Strange.Mediators
{
    public interface IMediator
    {
        Type viewType { get; }

        void SetView(IMediatableView view);

        void OnRegister();

        void OnRemove();
    }
}
