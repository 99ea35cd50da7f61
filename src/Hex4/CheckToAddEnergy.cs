/*
 * Restores energy for each full recharge period that has elapsed, capped at the maximum, and moves
 * user.nextEnergyAt to the end of the period now running. The user is saved only when this
 * happens. The period length depends on whether the activity's energy recharge is on.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class CheckToAddEnergy : Command
	{
		[Inject]
		public IUser user{ get; set; }

		[Inject]
		public ISettings settings{ get; set; }

		[Inject]
		public SaveUserSignal saveUser{ get; set; }

		[Inject]
		public IEnergy energy { get; set; }

		[Inject]
		public IActivityConfig activity { get; set; }

		public override void Execute()
		{
			int now = Alsanor.ThreadSafe.Time.EpochTime();
			int maxEnergy = energy.maxEnergy;

			int energysRechargeTime = activity.energyRecharge ?
				settings.energyRechargeTimeSecondsAct :
				settings.energyRechargeTimeSeconds;
			
			if (user.energy < maxEnergy && user.nextEnergyAt <= now) {
				// nextEnergyAt minus the period is when the current period began. For example,
				// with a period of 300, nextEnergyAt 1000 and now 1650, 950 seconds have elapsed,
				// multiple is 3, and the countdown is 300 − 50 = 250, so nextEnergyAt becomes
				// 1900.
				int multiple = (now - (user.nextEnergyAt - energysRechargeTime)) / energysRechargeTime;
				user.energy = Math.Min(maxEnergy, user.energy + multiple * settings.energyAutoRefillAmount);

				int energyRechargeCountDown = energysRechargeTime - (now - (user.nextEnergyAt - energysRechargeTime)) % energysRechargeTime;
				
				if (energyRechargeCountDown < 0 || energyRechargeCountDown > energysRechargeTime) {
					energyRechargeCountDown = energysRechargeTime;
				}

				user.nextEnergyAt = now + energyRechargeCountDown;
				
				saveUser.Dispatch (true);
			}
		}
	}
}
