/*
 * IUpdateable mail store that looks up LocalMailData by string id.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public interface ILocalMailDic : IUpdateable
    {
        LocalMailData GetMailByID(string id);
    }
}
