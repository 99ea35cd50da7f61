namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the coin shop ("!AddCoin"): it lists the coin packages (the sale's packages while
	/// the coin sale runs) and buys one for premium currency. With enough currency the player
	/// confirms and BuyCoinSignal does the purchase; without, the shortage dialog leads to the
	/// currency shop ("!AddCurrency"), after which the same package is offered again.
	/// </summary>
	public class AddCoinMediator : ManagedMediator<IAddCoinView>
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public ICoin coin { get; set; }

		[Inject]
		public IActivityConfig activity { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

		[Inject]
		public BuyCoinSignal buyCoin { get; set; }

		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }

		/// <summary>
		/// Whether the view shows the sale; a purchase takes its package the same way.
		/// </summary>
		private bool _isDiscount;

		protected override void WireUp()
		{
			view.onClose += Close;
			view.onBuyCoin += BuyCoin;
			updateAppUI.AddListener(RefreshView);
			base.WireUp();
		}

		protected override void TearDown()
		{
			view.onClose -= Close;
			view.onBuyCoin -= BuyCoin;
			updateAppUI.RemoveListener(RefreshView);
			base.TearDown();
		}

		public override void RefreshView()
		{
			_isDiscount = activity.discountCoin;
			view.addMore = localizationService.GetText(LocalizationKey.UI_ADDCOIN_MORE);
			view.addNoMore = localizationService.GetText(LocalizationKey.UI_ADDCOIN_NO_MORE);
			view.UpdateCoinPackages(pricing.coinPackages, pricing.discountCoinPackages, localizationService, _isDiscount);
			view.Refresh();
		}

		private void BuyCoin(int index)
		{
			CoinPackage package = GetPackage(index);
			if (package == null)
			{
				return;
			}
			coin.currentPackage = package;
			commonConfirmContext.Reset();
			if (user.currency >= package.price)
			{
				commonConfirmContext.btnLabel = localizationService.GetText("code_yes");
				commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_no");
				commonConfirmContext.descLabel = localizationService.GetText("code_buycoin_text", package.price, package.amountGained + package.subGained);
				commonConfirmContext.titleLabel = string.Empty;
				commonConfirmContext.callback = () =>
				{
					buyCoin.Dispatch(true);
				};
				commonConfirmContext.state = CommonConfirmState.Normal;
			}
			else
			{
				commonConfirmContext.descLabel = localizationService.GetText("code_noenough_dia");
				commonConfirmContext.icon = "hud_d_icon";
				commonConfirmContext.num = 0;
				commonConfirmContext.state = CommonConfirmState.BuyCurrency;
				commonConfirmContext.callback = () =>
				{
					buyCurrencyEnvironment.completeHandler = success =>
					{
						if (success)
						{
							BuyCoin(index);
						}
					};
					managedViewEvent.Dispatch("!AddCurrency");
				};
			}
			managedViewEvent.Dispatch(CMD_SHOW_COMMON_VIEW);
		}

		/// <summary>
		/// As the view shows it: the sale's package where the sale has one, else the regular one.
		/// </summary>
		private CoinPackage GetPackage(int index)
		{
			if (_isDiscount && pricing.discountCoinPackages != null && index >= 0 && index < pricing.discountCoinPackages.Count)
			{
				return pricing.discountCoinPackages[index];
			}
			if (pricing.coinPackages == null || index < 0 || index >= pricing.coinPackages.Count)
			{
				return null;
			}
			return pricing.coinPackages[index];
		}

		private void Close()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + "!Close");
		}
	}
}
