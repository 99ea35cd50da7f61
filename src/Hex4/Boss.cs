/*
 * Keeps the current boss entity, its data and action progress; isStunned reads and writes the
 * static BossView.stunned, so every instance shares it.
 */
using Entitas;

namespace Alsanor.Hex4
{
	internal class Boss : IBoss
	{
		public BossData currentBossData { get; set; }
        public Entity currentBoss { get; set; }
		public int currentActionIndex { get; set; }
		public bool executedAction { get; set; }

        public bool isStunned
        {
            get { return BossView.stunned; }
            set { BossView.stunned = value; }
        }
	}
}
