/*
 * Keeps mediators in an IList, supporting single removal and removal of all.
 */
using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
    public interface IMediatorCache
    {
        IList<IMediator> mediators { get; }

        void Add(IMediator mediator);

        void Remove(IMediator mediator);

        void RemoveAll();
    }
}
