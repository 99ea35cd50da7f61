// Stand-in for the Promises library: a value that arrives later, or an error; settled once through a Deferred<T>.
using System;
using System.Collections.Generic;

namespace Promises
{
    public class Promise<T>
    {
        public delegate void Fulfilled(T value);
        public delegate void Failed(Exception error);

        private enum State { Pending, Fulfilled, Failed }

        private readonly object _lock = new object();
        private readonly List<KeyValuePair<Fulfilled, Failed>> _callbacks = new List<KeyValuePair<Fulfilled, Failed>>();
        private State _state = State.Pending;
        private T _value;
        private Exception _error;

        internal Promise()
        {
        }

        /// <summary>
        /// Runs onFulfilled with the value or onFailed with the error once the promise settles, at once
        /// when it has settled already. The stand-ins settle promises on the main thread (the frame that
        /// the start pumps), so the callbacks run there. Either callback may be null.
        /// </summary>
        public void QueueOnMainThread(Fulfilled onFulfilled, Failed onFailed)
        {
            lock (_lock)
            {
                if (_state == State.Pending)
                {
                    _callbacks.Add(new KeyValuePair<Fulfilled, Failed>(onFulfilled, onFailed));
                    return;
                }
            }
            Run(onFulfilled, onFailed);
        }

        internal void Settle(T value, Exception error)
        {
            List<KeyValuePair<Fulfilled, Failed>> callbacks;
            lock (_lock)
            {
                if (_state != State.Pending)
                {
                    throw new InvalidOperationException("The promise is already " + _state.ToString().ToLowerInvariant() + ".");
                }
                _state = error == null ? State.Fulfilled : State.Failed;
                _value = value;
                _error = error;
                callbacks = new List<KeyValuePair<Fulfilled, Failed>>(_callbacks);
                _callbacks.Clear();
            }
            foreach (KeyValuePair<Fulfilled, Failed> callback in callbacks)
            {
                Run(callback.Key, callback.Value);
            }
        }

        private void Run(Fulfilled onFulfilled, Failed onFailed)
        {
            if (_state == State.Fulfilled)
            {
                if (onFulfilled != null)
                {
                    onFulfilled(_value);
                }
            }
            else if (onFailed != null)
            {
                onFailed(_error);
            }
        }
    }
}
