/*
 * Applies pending commands from the command bucket service to the local user. It fetches the
 * incomplete commands, handles each by name, and marks recognised ones as processed. If any were
 * fetched, it then refreshes gacha data and schedules a restart scene load, each only if some
 * command needs it. It always syncs the bucket, saves the user and refreshes mail in that case.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class ExecuteGMCommand : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ICommandBucketService commandBucketService { get; set; }
		
		[Inject]
		public Pitaya.Services.IPitayaService pitaya { get; set; }

		[Inject]
		public SaveUserSignal saveUser{ get; set; }

		[Inject]
		public UpdateMailSignal updateMail{ get; set; }

		[Inject]
		public IGachaItemDic gachaItemDic{ get; set; }

		[Inject]
		public UpdateGachaDataSignal updateGachaData { get; set; }

		private bool newGachaItem;
		private bool needRestart;

		#region implemented abstract members of Command

		public override void Execute ()
		{
			// This command is pooled, so both flags are cleared here to keep a reused instance
			// from carrying over the previous run's values.
			newGachaItem = false;
			needRestart = false;

			List<SbsCommandData> commands = commandBucketService.GetIncompleteCommands();
			for(int i = 0; i < commands.Count; i++)
			{
				ParseCommand(commands[i]);
			}

			// The follow-up steps run whenever at least one command was fetched, even if none was
			// recognised.
			if(commands.Count > 0)
			{
				if (newGachaItem) {
					updateGachaData.Dispatch ();
				}
				if (needRestart) {
					// The Restart scene load is queued on the main thread with a 1f argument
					// instead of running inline; the sync, save and mail dispatches below are
					// still issued in this call.
					Loom.QueueOnMainThread (() => {
						UnityEngine.SceneManagement.SceneManager.LoadScene ("Restart");
					}, 1f);
				}

				commandBucketService.Sync (true);
				saveUser.Dispatch (true);
				updateMail.Dispatch ();
			}
		}

		private void ParseCommand(SbsCommandData command)
		{
			bool success = true;
			// int.Parse throws FormatException on a non-numeric arg; that leaves Execute before
			// the sync and save, and later commands in the list are not parsed.
			switch(command.name)
			{
				// The Add* cases do not change totals directly; each files its parsed amount as
				// local mail under the command's name.
				case "AddCurrency":
					user.AddLocalMail (command.name, int.Parse (command.arg));
					break;
				case "AddEnergy":
					int extra_energy = int.Parse (command.arg);
					user.AddLocalMail (command.name, extra_energy);
					break;
				case "AddCoin":
					int coin = int.Parse (command.arg);
					user.AddLocalMail (command.name, coin);
					break;
				case "AddTileClear":
					int extra_tc = int.Parse (command.arg);
					user.AddLocalMail (command.name, extra_tc);
					break;
				case "AddInstaBomb":
					int extra_ib = int.Parse (command.arg);
					user.AddLocalMail (command.name, extra_ib);
					break;
				case "AddBrush":
					int extra_brush = int.Parse (command.arg);
					user.AddLocalMail (command.name, extra_brush);
					break;
				case "AddTicket":
					int extra_ticket = int.Parse (command.arg);
					user.AddLocalMail (command.name, extra_ticket);
					break;
				// SetItem and AddItem behave the same. A negative theme id skips adding the item,
				// yet the command still counts as handled and is marked processed.
				case "SetItem":
					//add item
					int addItemID = int.Parse (command.arg);
					int addThemeID = gachaItemDic.GetThemeIDByID (addItemID);
					if (addThemeID >= 0) {
						user.gachaData.AddGachaItemOfPool (addThemeID, addItemID);
						newGachaItem = true;
					}
					break;
				case "AddItem":
					//add item
					int addItemID1 = int.Parse (command.arg);
					int addThemeID1 = gachaItemDic.GetThemeIDByID (addItemID1);
					if (addThemeID1 >= 0) {
						user.gachaData.AddGachaItemOfPool (addThemeID1, addItemID1);
						newGachaItem = true;
					}
					break;
				// Currency and coin are set by applying the difference, so the change also goes
				// through the Pitaya sync tagged GM_SET. For example, currency 120 with arg 200
				// calls HandleCurrency(80).
				case "SetCurrency":
					int cur_cur = user.currency;
					int new_cur = int.Parse (command.arg);
					pitaya.syncEcnomicLaw(user.HandleCurrency(new_cur-cur_cur), "GM_SET");

					break;
				case "SetCoin":
					int cur_coin = user.coin;
					int new_coin = int.Parse (command.arg);
					pitaya.syncEcnomicLaw(user.HandleCoin(0, new_coin - cur_coin, 0), "GM_SET");
					break;
				case "SetEnergy":
					user.energy = int.Parse (command.arg);
					break;
				case "SetTileClear":
					user.boosts[BoostType.TileClear].amount = int.Parse (command.arg);
					break;
				case "SetInstaBomb":
					user.boosts[BoostType.InstaBomb].amount = int.Parse (command.arg);
					break;
				case "SetBrush":
					user.boosts[BoostType.ChangeAllColor].amount = int.Parse (command.arg);
					break;
				case "SetTicket":
					user.gachaData.gachaTicket = int.Parse (command.arg);
					break;
				case "ResetSelect":
					user.avatarData.currentFightAvatarID = CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN;
					break;
				case "ResetPlayer":
					user.Init ();
					break;
				// Level and star changes set needRestart, which makes Execute queue the Restart
				// scene load.
				case "SetMaxLevel":
					needRestart = true;
					user.GMSetMaxLevel (int.Parse (command.arg));
					break;
				case "SetStars":
					needRestart = true;
					user.GMSetLevelStars (command.arg);
					break;
				// Unknown names leave success false, so MarkAsProcessed is never called for them.
				default:
					success = false;
					break;
			}

			if (success) {
				commandBucketService.MarkAsProcessed (command.id, success);
			}
		}
		#endregion
	}
}
