using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Loose config values: the gacha cost ("gacha_cost"). No config refresh feeds it today.
	/// </summary>
	public class Etc : IEtc
	{
		public int gacha_cost { get; set; }

		public void Update(JSONNode data)
		{
			gacha_cost = data.GetInt("gacha_cost", gacha_cost);
		}
	}
}
