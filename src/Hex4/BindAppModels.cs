/*
 * Binds each model and service interface the app injects to a concrete class, all as singletons
 * through the private Bind helper. Every injection of an interface within the context therefore
 * yields the same instance. Most bindings are marked CrossContext, which in StrangeIoC makes them
 * resolvable from other contexts sharing the cross-context injector. The mediator mapping and
 * cache and the five buy environments are not marked, so they stay local to this context.
 */
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public class BindAppModels : Command
	{
		public override void Execute()
		{
			// BindAppMediators injects this IMediatorMapping to register its view–mediator pairs,
			// so this binding must exist before that command runs.
			Bind<IMediatorMapping, MediatorMapping>();
			Bind<IMediatorCache, MediatorCache>();
			Bind<ITimeTicker, TimeTicker>().CrossContext();
			Bind<IGeneral, General>().CrossContext();
			Bind<ISettings, Settings>().CrossContext();
			Bind<ILevelList, LevelList>().CrossContext();
			Bind<ILevelEditor, LevelEditor>().CrossContext();
			Bind<IWorlds, Worlds>().CrossContext();
			Bind<IUIFlow, UIFlow>().CrossContext();
			Bind<IGameConfig, GameConfig>().CrossContext();
			Bind<IGame, Game>().CrossContext();
			Bind<IScoreAndObjectivesUpdatedArgs, ScoreAndObjectivesUpdatedArgs>().CrossContext();
			Bind<IUser, User>().CrossContext();
			Bind<IPricing, Pricing>().CrossContext();
			Bind<ITutorialList, TutorialList>().CrossContext();
			Bind<IRoundStats, RoundStats>().CrossContext();
			Bind<IColors, Colors>().CrossContext();
			// The buy environments carry completeHandler callbacks: BuyBoosts reads one from
			// IBuyBoostsEnvironment and sets one on IBuyCurrencyEnvironment. As singletons, a
			// handler set by one class is the one the next reader sees.
			Bind<IBuyCurrencyEnvironment, BuyCurrencyEnvironment>();
			Bind<IBuyLivesEnvironment, BuyLivesEnvironment>();
			Bind<IBuyEnergyEnvironment, BuyEnergyEnvironment>();
			Bind<IBuyCoinEnvironment, BuyCoinEnvironment>();
			Bind<IBuyBoostsEnvironment, BuyBoostsEnvironment>();
			Bind<IBoostsConfig, BoostsConfig>().CrossContext();
			// IBoostPurchase supplies the type and skill that BuyBoosts reads, so they have to be
			// set before BuyBoostsSignal is dispatched.
			Bind<IBoostPurchase, BoostPurchase>().CrossContext();
			Bind<IMFS, MFS>().CrossContext();
			Bind<ISocial, Social>().CrossContext();
			Bind<IEnergy, Energy>().CrossContext();
			Bind<ICoin,Coin>().CrossContext();
			Bind<ICommonConfirm,CommonConfirmContex>().CrossContext();
			Bind<ICommonArgs, CommonArgs>().CrossContext();
			Bind<IScoreRankArgs, ScoreRankArgs>().CrossContext();
			Bind<IUITransitionState, UITransitionState>().CrossContext();
			Bind<ILevelUnlockList, LevelUnlockList>().CrossContext();
			Bind<IUnlockConfigList, UnlockConfigList>().CrossContext();
			Bind<IActivityConfig, ActivityConfig>().CrossContext();
			Bind<IMissionConfigList, MissionConfigList>().CrossContext();

			Bind<ILoginActivityConfigList, LoginActivityConfigList>().CrossContext();
			Bind<IPuzzleMissionConfigList, PuzzleMissionConfigList>().CrossContext();

			Bind<ICharacterInfoList, CharacterInfoList>().CrossContext();
			Bind<IMiniCharDic, MiniCharDic>().CrossContext();
			Bind<IAvatarItemDic, AvatarItemDic>().CrossContext();
			Bind<ISkillDic,SkillDic>().CrossContext();
			Bind<IBuffDic, BuffDic>().CrossContext();
			Bind<IGachaItemDic, GachaItemDic>().CrossContext();
			Bind<IThemeLevelList, ThemeLevelList>().CrossContext();
			Bind<IEtc, Etc>().CrossContext();
			Bind<IAvatarAnimationList, AvatarAnimationList>().CrossContext();
			Bind<IPassiveSkillDataPerRound, PassiveSkillDataPerRound>().CrossContext();
			Bind<ICustomLevelDic, CustomLevelDic>().CrossContext();
			Bind<IDiceBuffDic, DiceBuffDic>().CrossContext();

			Bind<INoticeList, NoticeList>().CrossContext();
			Bind<IMP_bgDic, MP_bgDic>().CrossContext();
			Bind<IMP_AvatarWeightDic, MP_AvatarWeightDic>().CrossContext();
			Bind<IMP_ItemWeightDic, MP_ItemWeightDic>().CrossContext();
			Bind<IMP_Position_ForbiddenDic, MP_Position_ForbiddenDic>().CrossContext();
			Bind<IMP_RecipeWeightDic, MP_RecipeWeightDic>().CrossContext();
			Bind<IRewardDic, RewardDic>().CrossContext();
			Bind<ILocalMailDic, LocalMailDic>().CrossContext();
            Bind<ILocalizationSource,LocalizationSource>().CrossContext();

			Bind<ICommandQueue, CommandQueue>().CrossContext();
			Bind<IUIState, UIState>().CrossContext();
		}

		/// <summary>
		/// Returns the binding so callers can chain CrossContext(); ToSingleton means one instance
		/// is created and then reused for every injection.
		/// </summary>
		private strange.extensions.injector.api.IInjectionBinding Bind<TInterface, TClass>()
		{
			return injectionBinder.Bind<TInterface>().To<TClass>().ToSingleton();
		}
	}
}
