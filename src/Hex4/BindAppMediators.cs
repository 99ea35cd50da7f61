/*
 * Registers, for each view interface, the mediator class that the mediator mapping pairs with it.
 * The view side is always named by interface rather than by concrete view class. The mapping
 * itself is not created here. It is injected through the singleton IMediatorMapping binding made
 * in BindAppModels, so that command has to run before this one, or the injection has nothing to
 * resolve.
 */
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public class BindAppMediators : Command
	{
		/// <summary>
		/// Resolves through the ToSingleton binding in BindAppModels, so this command and any other
		/// class injecting IMediatorMapping share one mapping object.
		/// </summary>
		[Inject]
		public IMediatorMapping mediatorMap { get; set; }

		public override void Execute()
		{
			// Each call adds one interface–mediator pair to the shared mapping; the order of the
			// calls below carries no meaning in this code.
			mediatorMap.Register<IGameContainerView, GameContainerMediator>();
			mediatorMap.Register<ISurrenderView, SurrenderMediator>();
			mediatorMap.Register<IAddLivesView, AddLivesMediator>();
			mediatorMap.Register<ILivesAddedView, LivesAddedMediator>();
			mediatorMap.Register<IClimberContinueView, ClimberContinueMediator>();
			mediatorMap.Register<IConnectButtonView, ConnectButtonMediator>();
			mediatorMap.Register<IFacebookContainerView, FacebookContainerMediator>();
			mediatorMap.Register<IPurchaseInProgressView, PurchaseInProgressMediator>();
			mediatorMap.Register<IBoostPurchaseView, BoostPurchaseMediator>();
			mediatorMap.Register<IBoostShopView, BoostShopMediator>();
			mediatorMap.Register<IBoostPurchaseSuccessfulView, BoostPurchaseSuccessfulMediator>();
			mediatorMap.Register<IWonBannerView, WonBannerMediator>();
			mediatorMap.Register<ISettingsView, SettingsMediator>();
			mediatorMap.Register<IPopupNoticeView, PopupNoticeMediator>();
			mediatorMap.Register<IPopupCheckInView, PopupCheckInMediator>();
			mediatorMap.Register<ICornerTreasureView,CornerTreasureMediator>();
			mediatorMap.Register<ILoginTipView, LoginTipMediator>();
			mediatorMap.Register<IBackgroundView, BackgroundMediator>();
			mediatorMap.Register<ISelectHeadView, SelectHeadMediator>();
			mediatorMap.Register<IMFSView, MFSMediator>();
			mediatorMap.Register<IAppView, AppMediator>();
			mediatorMap.Register<IIntroView, IntroMediator>();
			mediatorMap.Register<IIntroNewView, IntroNewMediator>();
			mediatorMap.Register<IUpdateView, UpdateMediator>();
			mediatorMap.Register<IWorldMapView, WorldMapMediator>();
			mediatorMap.Register<IStartView, StartMediator>();
			mediatorMap.Register<IPreStartView, PreStartMediator>();
			mediatorMap.Register<ICompanionPrefillView, CompanionPrefillMediator>();
			mediatorMap.Register<IHighscoreView, HighscoreMediator>();
			mediatorMap.Register<IMiniPreStartView, MiniPreStartMediator>();
			mediatorMap.Register<IPauseView, PauseMediator>();
			mediatorMap.Register<IDefeatView, DefeatMediator>();
			mediatorMap.Register<IVictoryView, VictoryMediator>();
			mediatorMap.Register<IMiniVictoryView, MiniVictoryMediator>();
			mediatorMap.Register <IAppHUDView, AppHUDMediator>();
			mediatorMap.Register<IGameHUDView, GameHUDMediator>();
			mediatorMap.Register<IObjectivesBannerView, ObjectivesBannerMediator>();
			mediatorMap.Register<IExtraMovesView, ExtraMovesMediator>();
			mediatorMap.Register<IAddCurrencyView, AddCurrencyMediator>();
			mediatorMap.Register<IBottomAppHUDView, BottomAppHUDMediator>();
			mediatorMap.Register<IAddEnergyView, AddEnergyMediator>();
			mediatorMap.Register<IAddCoinView, AddCoinMediator>();
			mediatorMap.Register<IPuzzleView, PuzzleMediator>();
			mediatorMap.Register<IGetNewPuzzleView, GetNewPuzzleMediator>();
			// MypageMediater is used with the class name exactly as declared, paired with
			// IMypageView.
			mediatorMap.Register<IMypageView, MypageMediater>();
			mediatorMap.Register<IMypageRecipeView, MypageRecipeMediator>();
			mediatorMap.Register<IMypageRecipeAniView, MypageRecipeAniMediator>();
			mediatorMap.Register<IAvatarView, AvatarMediator>();
			mediatorMap.Register<IAvatarDetailView, AvatarDetailMediator>();
			mediatorMap.Register<IGachaView, GachaMediator>();
			mediatorMap.Register<IStartDiceView, StartDiceMediator>();
			mediatorMap.Register<IMissionView, MissionMediator>();
			mediatorMap.Register<IMissionAwardView, MissionAwardMediator>();
			mediatorMap.Register<IRankView, RankMediator>();
			mediatorMap.Register<IMailView, MailMediator>();
			mediatorMap.Register<IInboxView, InboxMediator>();
			mediatorMap.Register<INoticeView, NoticeMediator>();
			mediatorMap.Register<IShareView, ShareMediator>();
			mediatorMap.Register<IGetEnergyView, GetEnergyViewMediator>();
			mediatorMap.Register<ISendEnergyRequestView, SendEnergyRequestMediator>();
			mediatorMap.Register<IHeartRequestView, HeartRequestViewMediator>();
			mediatorMap.Register<IConfirmDeleteFriendView, ConfirmDeleteFriendMediator>();
			mediatorMap.Register<IConfirmFriendAddView, ConfirmFriendAddMediator>();
			mediatorMap.Register<ISearchView, SearchMediator>();
			mediatorMap.Register<IMypageShareView, MypageShareMediator>();
			mediatorMap.Register<ICommonView, CommonViewMediator>();
			mediatorMap.Register<IMiniLevelView, MiniLevelMediator>();
			mediatorMap.Register<IMiniResultView, MiniResultMediator>();
			mediatorMap.Register<IAvatarUnlockView, AvatarUnlockMediator>();
			mediatorMap.Register<ICommonTutorialUIView, CommonTutorialUIMediator>();
			mediatorMap.Register<INetScoutView,NetScoutMediator>();
			// The two animation interfaces, IUIAnimation and IUIAnimation_UGUI, are registered
			// separately, each with its own mediator class.
			mediatorMap.Register<IUIAnimation,UIAnimationMediator>();
			mediatorMap.Register<IUIAnimation_UGUI,UIAnimationMediator_UGUI>();
			mediatorMap.Register<IStoryManagerView,StoryManagerMediator>();
			mediatorMap.Register<IIdentityConflictView,IdentityConflictMediator>();
			mediatorMap.Register<IScoreRankView,ScoreRankMediator>();
			mediatorMap.Register<ILevelUnlockView,LevelUnlockMediator>();
			mediatorMap.Register<IInviteCodeView,InviteCodeMediator>();
			mediatorMap.Register<ISNSSelectView,SNSSelectMediator>();
			// The editor views (HUD, level list, brush selection) go into the same map as the game
			// views; their model is bound as ILevelEditor in BindAppModels.
			mediatorMap.Register<IEditorHUDView, EditorHUDMediator>();
			mediatorMap.Register<ILevelListView, LevelListMediator>();
			mediatorMap.Register<ISelectBrushView, SelectBrushMediator>();
		}
	}
}
