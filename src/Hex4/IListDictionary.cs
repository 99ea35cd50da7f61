using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// A dictionary that keeps its entries in a list order. Named only in using aliases of
    /// AvatarDetailMediator, which call no member.
    /// </summary>
    public interface IListDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
    }
}
