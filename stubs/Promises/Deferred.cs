// Stand-in for the Promises library: the producer side of a Promise<T>, which fulfils or fails it once.
using System;

namespace Promises
{
    public class Deferred<T>
    {
        private readonly Promise<T> _promise = new Promise<T>();

        public Promise<T> promise
        {
            get { return _promise; }
        }

        public void Fulfill(T value)
        {
            _promise.Settle(value, null);
        }

        public void Fail(Exception error)
        {
            _promise.Settle(default(T), error ?? new Exception("The promise failed."));
        }
    }
}
