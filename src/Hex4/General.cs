/*
 * Reads the config version number from JSON and exposes it read-only.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4 {
	public class General : IGeneral, IUpdateable
    {
        public int configVersion { get; private set; }

        public void Update(JSONNode data) {
            configVersion = data.GetInt("configVersion");
        }
    }
}
