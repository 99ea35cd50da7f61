/*
 * Holds mutable boss state: the current BossData and boss entity, the action index, and the
 * executed and stunned flags.
 */
namespace Alsanor.Hex4
{
	public interface IBoss
	{
		BossData currentBossData { get; set; }
		Entitas.Entity currentBoss { get; set; }
		int currentActionIndex { get; set; }
		bool executedAction { get; set; }
		bool isStunned { get; set; }
	}
}
