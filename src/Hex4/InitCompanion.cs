/*
 * Builds the level's companion from its CompanionTypeId. Execute first binds the three companion
 * signals through lookup tables that fall back to default commands. It then clears the companion
 * model and fills it from the chosen skill, the level, the settings and the tables below. Last, it
 * copies the required charge into the round stats and hands the companion to the per-round passive
 * skill data. FindSkill runs before the charge, input type and description are set, because each
 * of them can depend on the skill it returns.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Sets up the level's companion (ILevel.companionType): binds ActivateCompanionSignal to the
	/// skill command of that type, MoveEndCompanionSignal to its move-end command and
	/// PostSwapCompanionSignal to its post-swap command, and readies
	/// the companion model: its skill (the default skill of the player's fight avatar), the charge
	/// it needs (the level's companionRequiredCharge, else the skill's charge), how the player
	/// aims it, its texts and, for a level with a companion, the Charging state. A level without
	/// a companion gets the default commands, which only do the bookkeeping.
	/// </summary>
	public class InitCompanion : Command
	{
		/// <summary>Charge needed when neither the level nor a skill gives one.</summary>
		private const int DEFAULT_REQUIRED_CHARGE = 20;

		/// <summary>
		/// A type missing from this table gets ActivateDefaultCompanion in BindCommands, the same
		/// command None maps to here.
		/// </summary>
		private static readonly Dictionary<CompanionTypeId, Type> ACTIVATE_COMMANDS = new Dictionary<CompanionTypeId, Type>
		{
			{ CompanionTypeId.None, typeof(ActivateDefaultCompanion) },
			{ CompanionTypeId.ColorChanger, typeof(ActivateColorChangerCompanion) },
			{ CompanionTypeId.ColorCollect, typeof(ActivateColorCollectCompanion) },
			{ CompanionTypeId.InstaBomb, typeof(ActivateInstaBombCompanion) },
			{ CompanionTypeId.BombClassic, typeof(ActivateBombClassicCompanion) },
			{ CompanionTypeId.StarDroid, typeof(ActivateStarDroidCompanion) },
			{ CompanionTypeId.Magneto, typeof(ActivateMagnetoCompanion) },
			{ CompanionTypeId.ColumnBurster, typeof(ActivateColumnBursterCompanion) },
			{ CompanionTypeId.RowBurster, typeof(ActivateRowBursterCompanion) },
			{ CompanionTypeId.Snake, typeof(ActivateSnakeCompanion) },
			{ CompanionTypeId.ColorLimiter, typeof(ActivateColorLimiterCompanion) },
			{ CompanionTypeId.Matcho, typeof(ActivateMatchoCompanion) },
			{ CompanionTypeId.S_ActivateBomb, typeof(ActivateSkillBombCompanion) },
			{ CompanionTypeId.S_ActivateLine, typeof(ActivateSkillLineCompanion) },
			{ CompanionTypeId.S_ActivateCrossLine, typeof(ActivateSkillCrossLineCompanion) },
			{ CompanionTypeId.S_ActovateDoubleBomb, typeof(ActivateSkillDoubleBombCompanion) },
			{ CompanionTypeId.S_ActivateForceBomb, typeof(ActivateSkillForceBombCompanion) },
			{ CompanionTypeId.S_ActivateForceRowBullet, typeof(ActivateSkillForceRowBulletCompanion) },
			{ CompanionTypeId.S_ActivateCannon_R, typeof(ActivateSkillCannonCompanion_R) },
			{ CompanionTypeId.S_ActivateRocket, typeof(ActivateSkillRocketCompanion) },
			{ CompanionTypeId.S_BombBoss, typeof(ActivateSkillBombBossCompanion) },
			{ CompanionTypeId.S_ReplaceBomb, typeof(ReplaceSkillBombCompanion) },
			{ CompanionTypeId.S_ReplaceBomb_R3_S3, typeof(ReplaceSkillBombCompanion_RS) },
			{ CompanionTypeId.S_ReplaceLine, typeof(ReplaceSkillLineCompanion) },
			{ CompanionTypeId.S_ReplaceLine_RS, typeof(ReplaceSkillLineCompanion_RS) },
			{ CompanionTypeId.S_ReplaceLine_S3, typeof(ReplaceSkillLineCompanion_S) },
			{ CompanionTypeId.S_ReplaceCrossLine, typeof(ReplaceSkillCrossLineCompanion) },
			{ CompanionTypeId.S_ReplaceDoubleBomb, typeof(ReplaceSkillDoubleBombCompanion) },
			{ CompanionTypeId.S_ReplaceRainBomb, typeof(ReplaceSkillRainBombCompanion) },
			{ CompanionTypeId.S_ReplaceRainBomb_R, typeof(ReplaceSkillRainBombCompanion_R) },
			{ CompanionTypeId.S_ReplaceTriLine, typeof(ReplaceSkillTriLineCompanion) },
			{ CompanionTypeId.S_ReplaceStarDroid, typeof(ReplaceStarDroidCompanion) },
			{ CompanionTypeId.S_ReplaceCliber, typeof(ReplaceSkillClimberCompanion) }
		};

		/// <summary>The skills that run for some moves or leave delayed specials; the rest end nothing at move end.</summary>
		private static readonly Dictionary<CompanionTypeId, Type> MOVE_END_COMMANDS = new Dictionary<CompanionTypeId, Type>
		{
			{ CompanionTypeId.ColorLimiter, typeof(MoveEndColorLimiterCompanion) },
			{ CompanionTypeId.Matcho, typeof(MoveEndCompanion) },
			{ CompanionTypeId.S_ReplaceBomb_R3_S3, typeof(MoveEndBombCompanion) },
			{ CompanionTypeId.S_ReplaceLine_RS, typeof(MoveEndLineCompanion) },
			{ CompanionTypeId.S_ReplaceLine_S3, typeof(MoveEndLineCompanion) }
		};

		/// <summary>The skills that act after each swap; the rest only count their moves down.</summary>
		private static readonly Dictionary<CompanionTypeId, Type> POST_SWAP_COMMANDS = new Dictionary<CompanionTypeId, Type>
		{
			{ CompanionTypeId.Matcho, typeof(PostSwapMatchoCompanion) },
			{ CompanionTypeId.S_ReplaceBomb_R3_S3, typeof(PostSwapBombCompanion) },
			{ CompanionTypeId.S_ReplaceLine_RS, typeof(PostSwapLineCompanion) },
			{ CompanionTypeId.S_ReplaceLine_S3, typeof(PostSwapLineCompanion) }
		};

		/// <summary>The classic companions that act on a cell the player picks.</summary>
		private static readonly HashSet<CompanionTypeId> TARGETED = new HashSet<CompanionTypeId>
		{
			CompanionTypeId.ColorChanger, CompanionTypeId.ColorCollect, CompanionTypeId.InstaBomb,
			CompanionTypeId.BombClassic, CompanionTypeId.StarDroid, CompanionTypeId.Magneto,
			CompanionTypeId.ColumnBurster, CompanionTypeId.RowBurster, CompanionTypeId.Snake,
			CompanionTypeId.ColorLimiter
		};

		/// <summary>
		/// Only these types have fixed texts; every other type takes its description from its skill
		/// in Execute.
		/// </summary>
		private static readonly Dictionary<CompanionTypeId, string> DESCRIPTIONS = new Dictionary<CompanionTypeId, string>
		{
			{ CompanionTypeId.ColorChanger, LocalizationKey.UI_COMPANION_ACTIVATE_COLORCHANGER },
			{ CompanionTypeId.ColorCollect, LocalizationKey.UI_COMPANION_ACTIVATE_COLORCOLLECT },
			{ CompanionTypeId.InstaBomb, LocalizationKey.UI_COMPANION_ACTIVATE_INSTABOMB },
			{ CompanionTypeId.BombClassic, LocalizationKey.UI_COMPANION_ACTIVATE_BOMBCLASSIC },
			{ CompanionTypeId.StarDroid, LocalizationKey.UI_COMPANION_ACTIVATE_STARDROID },
			{ CompanionTypeId.Magneto, LocalizationKey.UI_COMPANION_ACTIVATE_MAGNETO },
			{ CompanionTypeId.ColumnBurster, LocalizationKey.UI_COMPANION_ACTIVATE_COLUMNBURSTER },
			{ CompanionTypeId.RowBurster, LocalizationKey.UI_COMPANION_ACTIVATE_ROWBURSTER },
			{ CompanionTypeId.Snake, LocalizationKey.UI_COMPANION_ACTIVATE_SNAKE },
			{ CompanionTypeId.ColorLimiter, LocalizationKey.UI_COMPANION_ACTIVATE_COLOR_LIMITER },
			{ CompanionTypeId.Matcho, LocalizationKey.UI_COMPANION_ACTIVATE_MATCHO }
		};

		[Inject]
		public ICompanion companion { get; set; }

		[Inject]
		public ILevel level { get; set; }

		/// <summary>
		/// Only currentLevelIndex is read, to decide whether the companion can be cancelled.
		/// </summary>
		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

		[Inject]
		public ISkillDic skillDic { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		/// <summary>
		/// Receives the finished companion model at the end of Execute.
		/// </summary>
		[Inject]
		public IPassiveSkillDataPerRound passiveSkillData { get; set; }

		public override void Execute()
		{
			CompanionTypeId type = level.companionType;
			BindCommands(type);

			// The fields are set after Reset so each level starts with no item, no colour, no
			// state text and no running moves, whatever the previous level left.
			companion.Reset();
			companion.item = null;
			companion.currentColor = ColorId.None;
			companion.currentState = string.Empty;
			companion.remainingMoves = 0;

			ISkill skill = FindSkill();
			companion.skillID = skill != null ? skill.id : 0;
			// A positive level value wins, then a positive skill charge, then the default.
			// Example: a level value of 0 with a skill charge of 15 gives 15; the same level with
			// no skill gives 20; a level value of 30 gives 30 whatever the skill says. Zero or
			// negative values count as unset.
			companion.requiredCharge = level.companionRequiredCharge > 0
				? level.companionRequiredCharge
				: (skill != null && skill.charge > 0 ? skill.charge : DEFAULT_REQUIRED_CHARGE);

			// A skill companion counts as targeted only when its skill asks for at least one
			// selection. For example, S_ActivateBomb with a skill selection of 0 gets Tap input.
			bool targeted = TARGETED.Contains(type) || (skill != null && skill.selection > 0);
			companion.inputType = targeted ? CompanionInputType.Swap : CompanionInputType.Tap;
			// currentLevelIndex is compared as a level number by adding one. Example: with
			// companionNotCancelableUntil at 5, index 3 (level 4) gives false and index 4 (level
			// 5) gives true.
			companion.isCancelable = levelList.currentLevelIndex + 1 >= settings.companionNotCancelableUntil;
			companion.movesAmount = MovesAmount(type);

			string description;
			if (!DESCRIPTIONS.TryGetValue(type, out description))
			{
				// detailKey is preferred and user_guide_key is used only when detailKey is null or
				// empty; without a skill the text is empty.
				description = skill != null ? (string.IsNullOrEmpty(skill.detailKey) ? skill.user_guide_key : skill.detailKey) : string.Empty;
			}
			// Guards against a null user_guide_key, so the model never holds a null key.
			companion.descriptionLocalizationKey = description ?? string.Empty;
			// Only ColorLimiter and Matcho have a running text; other types get a key built from
			// an empty string.
			companion.runningLocalizationKey = new LocalizationService.LocalizationKey(RunningKey(type));

			// Only a level with a companion starts it charging; None stays idle.
			companion.state = type != CompanionTypeId.None ? CompanionState.Charging : CompanionState.None;

			// The round stats keep the same charge the model uses, including a fallback from the
			// skill or the default.
			roundStats.companionRequiredCharge = companion.requiredCharge;
			passiveSkillData._companion = companion;
		}

		private void BindCommands(CompanionTypeId type)
		{
			Type activate;
			// Each of the three signals gets exactly one command type per level, and a type absent
			// from a table falls back to that signal's default command.
			if (!ACTIVATE_COMMANDS.TryGetValue(type, out activate))
			{
				activate = typeof(ActivateDefaultCompanion);
			}
			commandBinder.Bind<ActivateCompanionSignal>().To(activate);

			Type moveEnd;
			if (!MOVE_END_COMMANDS.TryGetValue(type, out moveEnd))
			{
				moveEnd = typeof(MoveEndDefaultCompanion);
			}
			commandBinder.Bind<MoveEndCompanionSignal>().To(moveEnd);

			Type postSwap;
			if (!POST_SWAP_COMMANDS.TryGetValue(type, out postSwap))
			{
				postSwap = typeof(PostSwapDefaultCompanion);
			}
			commandBinder.Bind<PostSwapCompanionSignal>().To(postSwap);
		}

		/// <summary>The default skill of the player's fight avatar, else the skill with the lowest id.</summary>
		private ISkill FindSkill()
		{
			// A missing user, missing avatar data or unknown avatar leaves skill null, which sends
			// the search to the fallback below.
			ISkill skill = null;
			if (user != null && user.avatarData != null)
			{
				ICharacterInfo avatar = characterInfoList.GetCharacterByID(user.avatarData.currentFightAvatarID);
				if (avatar != null)
				{
					// An avatar whose default_skill is not in the dictionary also yields null
					// here, so it takes the fallback too.
					skill = skillDic.getSkillByID(avatar.default_skill);
				}
			}
			if (skill == null && skillDic.skills != null)
			{
				// Picks the smallest id; the strict comparison keeps the first one met on a tie.
				// An empty or null collection leaves the result null, and Execute then uses id 0,
				// the default charge and no skill text.
				foreach (ISkill candidate in skillDic.skills.Values)
				{
					if (skill == null || candidate.id < skill.id)
					{
						skill = candidate;
					}
				}
			}
			return skill;
		}

		private int MovesAmount(CompanionTypeId type)
		{
			// Only the companions that run over several moves get a move count from the settings;
			// all others run for 0 moves.
			switch (type)
			{
				case CompanionTypeId.ColorLimiter:
					return settings.colorLimiterCompanionMovesActive;
				case CompanionTypeId.Matcho:
					return settings.matchoCompanionMovesActive;
				default:
					return 0;
			}
		}

		private static string RunningKey(CompanionTypeId type)
		{
			switch (type)
			{
				case CompanionTypeId.ColorLimiter:
					return LocalizationKey.UI_COMPANION_RUNNING_COLOR_LIMITER_PLURAL;
				case CompanionTypeId.Matcho:
					return LocalizationKey.UI_COMPANION_RUNNING_MATCHO_PLURAL;
				default:
					return string.Empty;
			}
		}
	}
}
