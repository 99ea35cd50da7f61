using System;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Base of a mediator for views of type T. MediateView makes it, sets the view, injects it
    /// and calls OnRegister; OnRemove runs when the view is cleaned up (or its context removes all
    /// mediators).
    /// </summary>
    public abstract class Mediator<T> : IMediator where T : class
    {
        [Inject]
        public MediateViewSignal mediateView { get; set; }

        public T view { get; protected set; }

        public Type viewType
        {
            get { return typeof(T); }
        }

        public virtual void SetView(IMediatableView view)
        {
            T typed = view as T;
            if (view != null && typed == null)
            {
                throw new ArgumentException(GetType().Name + " mediates " + typeof(T).Name + ", not " + view.GetType().Name + ".");
            }
            this.view = typed;
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }

        /// <summary>
        /// Mediates a sub view in this mediator's context.
        /// </summary>
        protected void Mediate(IMediatableView subView)
        {
            if (subView != null)
            {
                mediateView.Dispatch(subView);
            }
        }
    }
}
