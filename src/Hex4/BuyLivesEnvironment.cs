/*
 * Holds a settable parameterless completion callback; the constructor adds no behaviour of its
 * own.
 */
using System;
using Alsanor.Hex4;
using Alsanor.Lambda;

namespace Alsanor.Hex4
{
    public class BuyLivesEnvironment : IBuyLivesEnvironment
    {
        public BuyLivesEnvironment()
        {
        }
        public Action completeHandler
        {
            get;
            set;
        }
    }
}
