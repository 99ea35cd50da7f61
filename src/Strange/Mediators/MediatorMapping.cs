/*
 * Maps each view type to one mediator type and keeps the view types in their first-registration
 * order. GetMediatorTypes returns the mediators of every registered type the given view type is
 * assignable to, in that order.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
    public class MediatorMapping : IMediatorMapping
    {
        private readonly List<Type> _viewTypes = new List<Type>();
        private readonly Dictionary<Type, Type> _mediatorTypes = new Dictionary<Type, Type>();

        public void Register<TView, TMediator>() where TView : IMediatableView where TMediator : IMediator
        {
            Type viewType = typeof(TView);
            if (!_mediatorTypes.ContainsKey(viewType))
            {
                _viewTypes.Add(viewType);
            }
            // Registering again replaces the mediator but keeps the view type's original place in
            // the order.
            _mediatorTypes[viewType] = typeof(TMediator);
        }

        public IList<Type> GetMediatorTypes(Type viewType)
        {
            List<Type> found = new List<Type>();
            if (viewType == null)
            {
                return found;
            }
            foreach (Type registered in _viewTypes)
            {
                Type mediatorType = _mediatorTypes[registered];
                // A mediator mapped from two matching types is listed once. For example, with IA→M
                // and IB→M, a view implementing both gets [M].
                if (registered.IsAssignableFrom(viewType) && !found.Contains(mediatorType))
                {
                    found.Add(mediatorType);
                }
            }
            return found;
        }
    }
}
