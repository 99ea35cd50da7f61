/*
 * Its Execute is empty, so this companion does nothing when activated.
 */
using Alsanor.Hex4;

namespace Alsanor.Hex4
{

	internal class BoostActivateMatchoCompanion : BoostActivateCompanion
	{
		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
		}
	}
}
