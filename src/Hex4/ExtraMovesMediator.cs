using System;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the extra moves offer shown when a level ran out of moves ("Game!Lost"): it shows
	/// the package the next purchase would give (the tier BuyExtraMoves picks; the first revive is
	/// free) and the objectives still open. Buying goes through BuyExtraMovesSignal; once the
	/// moves are added (BuyExtraMovesOKSignal) the view plays its retry and the screen closes
	/// ("!Resume"). Giving up ends the level ("ExtraMoves!Quit" leads to the defeat screen).
	/// </summary>
	public class ExtraMovesMediator : ManagedMediator<IExtraMovesView>
	{
		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public IMiniCharDic miniCharDic { get; set; }

		[Inject]
		public IActivityConfig activityConfig { get; set; }

		[Inject]
		public IScoreAndObjectivesUpdatedArgs scoreAndObjectivesArgs { get; set; }

		[Inject]
		public BuyExtraMovesSignal buyExtraMoves { get; set; }

		[Inject]
		public BuyExtraMovesOKSignal buyExtraMovesOK { get; set; }

		[Inject]
		public HandleGiveUpSignal handleGiveUp { get; set; }

		[Inject]
		public SetCompanionCharacterAnimationSignal setCompanionCharacterAnimation { get; set; }

		protected override void WireUp()
		{
			view.onBuyMoves += BuyMoves;
			view.onContinue += Continue;
			view.onResumeGame += OnResumeGame;
			buyExtraMovesOK.AddListener(OnBuyMovesOK);
			base.WireUp();
		}

		protected override void TearDown()
		{
			view.onBuyMoves -= BuyMoves;
			view.onContinue -= Continue;
			view.onResumeGame -= OnResumeGame;
			buyExtraMovesOK.RemoveListener(OnBuyMovesOK);
			base.TearDown();
		}

		public override void RefreshView()
		{
			audioService.FadeOut(MusicStreamId.Game);
			audioService.Play(AudioId.LevelLost, true);

			view.titleText = localizationService.GetText(LocalizationKey.UI_EXTRAMOVES_TITLE);
			if (LevelType.GetLevelType(levelList.currentLevelIndex) == LevelType.TypeID.Mini)
			{
				// A mini level names the run: one more than the runs already recorded.
				IMiniChar miniChar = miniCharDic.getMiniCharByID(user.miniLevelData.currentMiniID);
				if (miniChar != null)
				{
					int run = user.miniLevelData.GetLevelScoresByID(miniChar.id).Count + 1;
					view.titleText = localizationService.GetText("minivictory_title", run.ToString());
				}
			}

			ShowPackage();
			view.Init(scoreAndObjectivesArgs.progress);
			view.Refresh();
		}

		/// <summary>
		/// The same tier and package as BuyExtraMoves: one tier lower once reviveTimes has caught
		/// up with the purchases of this round, never below 0.
		/// </summary>
		private void ShowPackage()
		{
			int tier = user.reviveTimes <= roundStats.extraMovesBought ? roundStats.extraMovesBought - 1 : roundStats.extraMovesBought;
			tier = Math.Max(0, tier);
			bool isDiscount = activityConfig.discountRevive;
			PostGamePackage origin = boostsConfig.GetPackage(tier);
			PostGamePackage package = isDiscount ? boostsConfig.GetDiscountPackage(tier) : origin;
			if (package == null)
			{
				return;
			}
			int price = user.reviveTimes == 0 ? 0 : package.price;
			int originPrice = origin != null ? origin.price : package.price;
			string discount = string.Empty;
			if (isDiscount && originPrice > 0 && package.price < originPrice)
			{
				discount = (100 - package.price * 100 / originPrice) + "%OFF";
			}
			view.SetPriceAndMoves(price, package.moves, isDiscount && discount.Length > 0, originPrice.ToString(), discount);
		}

		private void BuyMoves()
		{
			audioService.Play(AudioId.NeutralButton, true);
			// BuyExtraMoves takes the currency; success comes back through OnBuyMovesOK.
			buyExtraMoves.Dispatch(true);
		}

		private void OnBuyMovesOK()
		{
			view.Restart();
			setCompanionCharacterAnimation.Dispatch("idle", true);
		}

		private void OnResumeGame()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch("!Resume");
		}

		/// <summary>
		/// Gives up: the level is lost.
		/// </summary>
		private void Continue()
		{
			audioService.Play(AudioId.NeutralButton, true);
			handleGiveUp.Dispatch();
			managedViewEvent.Dispatch(_screenId + "!Quit");
		}
	}
}
