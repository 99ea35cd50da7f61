/*
 * Holds a settable completion callback that takes a bool; the constructor adds no behaviour of its
 * own.
 */
using System;
using Alsanor.Hex4;
using Alsanor.Lambda;

namespace Alsanor.Hex4
{
    public class BuyCurrencyEnvironment : IBuyCurrencyEnvironment
    {
        public Action<bool> completeHandler
        {
            get;
            set;
        }
        public BuyCurrencyEnvironment()
        {
        }
    }
}
