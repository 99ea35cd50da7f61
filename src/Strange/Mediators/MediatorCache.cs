using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// The context's live mediators, in the order they were registered. Remove only forgets one
    /// (its view's cleanUp already ran OnRemove); RemoveAll runs OnRemove on every mediator still
    /// here, last first, e.g. when a game context is taken down.
    /// </summary>
    public class MediatorCache : IMediatorCache
    {
        private readonly List<IMediator> _mediators = new List<IMediator>();

        public IList<IMediator> mediators
        {
            get { return _mediators; }
        }

        public void Add(IMediator mediator)
        {
            if (mediator != null && !_mediators.Contains(mediator))
            {
                _mediators.Add(mediator);
            }
        }

        public void Remove(IMediator mediator)
        {
            _mediators.Remove(mediator);
        }

        public void RemoveAll()
        {
            IMediator[] removed = _mediators.ToArray();
            _mediators.Clear();
            for (int i = removed.Length - 1; i >= 0; i--)
            {
                removed[i].OnRemove();
            }
        }
    }
}
