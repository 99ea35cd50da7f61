/*
 * Turns a level's winning conditions into objective progress entries and a localized objective
 * description, both written into injected output objects. Execute picks one description by
 * priority: score first, then item types, then colors. It then adds one progress entry for each
 * item-type condition and one for each color condition. LocalizationUtil maps an item type to the
 * text key used for the description.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Hex4
{
	public class LevelToObjectives : Command
	{
		[Inject]
		public ILevel	level { get; set; }
		
		[Inject]
		public IList<ObjectiveProgress> objectiveProgressList { get; set; }
		
		[Inject]
		public ReturnValue<string> objectiveDescription { get; set; }
		
		[Inject]
		public ILocalizationService localizationService { get; set; }
		
		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IGameConfig gameConfig { get; set; }

		public override void Execute ()
		{
			// A positive minimum score takes precedence for the description. The type and color
			// loops below still run, so a level with both a score and type conditions gets entries
			// for both.
			if (level.minScoreWinningCondition > 0)
			{
				objectiveDescription.value = localizationService.GetText("objective_score", level.minScoreWinningCondition);
				// SCORE
				var score = new ObjectiveProgress(0, level.minScoreWinningCondition);
				score.objectives.Add("score");
				score.displayText = level.minScoreWinningCondition.ToString ();
				objectiveProgressList.Add(score);
			}
			else if (level.typeWinningConditions.Count > 0)
			{
				// Boss conditions are overwritten with the boss's hitpoints from the game config,
				// so the progress entry below uses that count. If the boss isn't found, the
				// level's own value stays.
				var boss = gameConfig.GetBoss (level.bossName);

				if (boss != null) 
				{
					// Keys are copied to a list first because the dictionary's values are changed
					// inside the loop, which would break a live enumeration.
					var typeKeys = new List<ItemTypeId> (level.typeWinningConditions.Keys);
					foreach (var key in typeKeys) 
					{
						if (key == ItemTypeId.Boss) 
						{
							level.typeWinningConditions [key] = boss.hitpoints;
						}
					}
				}

				// now get text
				var keys = new List<ItemTypeId> (level.typeWinningConditions.Keys);
				// Only the first key, in the dictionary's enumeration order, chooses the
				// description text.
				objectiveDescription.value = localizationService.GetText (LocalizationUtil.GetObjectiveTextKey (keys[0]));
			}
			else if (level.colorWinningConditions.Count > 0)
			{
				objectiveDescription.value = localizationService.GetText("objective_collect");
			}
			
			foreach (var winningConditions in level.typeWinningConditions)
			{
				var count = winningConditions.Value;
				var itemBarProgress = new ObjectiveProgress(0, count, winningConditions.Key);
				itemBarProgress.displayText = count.ToString();
				objectiveProgressList.Add(itemBarProgress);
			}
			
			foreach (var winningConditions in level.colorWinningConditions)
			{
				var count = winningConditions.amount;
				var colorBarProgress = new ObjectiveProgress(0, count, winningConditions.colors, colors);
				colorBarProgress.displayText = winningConditions.amount.ToString();
				objectiveProgressList.Add(colorBarProgress);
			}
		}
	}

	public static class LocalizationUtil
	{
		/// <summary>
		/// Any item type not listed here maps to objective_clear.
		/// </summary>
		public static string GetObjectiveTextKey(ItemTypeId key)
		{
			switch (key)
			{
				case ItemTypeId.Drop1:
				case ItemTypeId.Drop2:
				case ItemTypeId.Drop3:
					return "objective_coins";
				
				case ItemTypeId.Bomb:
				case ItemTypeId.Bullet:
				case ItemTypeId.BulletBomb:
				case ItemTypeId.BulletStar:
				case ItemTypeId.DoubleBomb:
				case ItemTypeId.DoubleRainbow:
				case ItemTypeId.RainBomb:
				case ItemTypeId.Rainbow:
				case ItemTypeId.RainBullet:
					return "objective_collect";
				case ItemTypeId.Boss:
					return "objective_boss";
				
				default:
					return "objective_clear";
			}
		}
	}
}
