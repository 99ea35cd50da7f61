using System;
using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// The context's map from view types to mediator types.
    /// </summary>
    public interface IMediatorMapping
    {
        /// <summary>
        /// Views of type TView (usually an interface) get a TMediator. Registering the same view
        /// type again replaces its mediator.
        /// </summary>
        void Register<TView, TMediator>() where TView : IMediatableView where TMediator : IMediator;

        /// <summary>
        /// The mediator types of every registered view type that viewType is (registration order).
        /// </summary>
        IList<Type> GetMediatorTypes(Type viewType);
    }
}
