using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives a Facebook connect button: "Log in" while logged out (a tap logs in), nothing to tap
	/// while the login runs, and once logged in either "Log out" (a button that may log out) or no
	/// button at all. It follows the login state as it changes.
	/// </summary>
	public class ConnectButtonMediator : Mediator<IConnectButtonView>
	{
		[Inject]
		public IFacebookService facebook { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.onClick += OnClick;
			facebook.onLogin += RefreshButton;
			facebook.onLogout += RefreshButton;
			RefreshButton();
		}

		public override void OnRemove()
		{
			view.onClick -= OnClick;
			facebook.onLogin -= RefreshButton;
			facebook.onLogout -= RefreshButton;
			base.OnRemove();
		}

		private void RefreshButton()
		{
			FacebookState state = facebook.state;
			bool loggedIn = state == FacebookState.LoggedIn;
			view.loginButtonText = localizationService.GetText(loggedIn ? LocalizationKey.BUTTON_LOGOUT : LocalizationKey.BUTTON_LOGIN);
			view.isActive = state != FacebookState.LoggingIn;
			view.isVisible = !loggedIn || view.canLogout;
			view.Refresh();
		}

		private void OnClick()
		{
			audioService.Play(AudioId.NeutralButton, true);
			switch (facebook.state)
			{
				case FacebookState.LoggedOut:
					facebook.Login();
					break;
				case FacebookState.LoggedIn:
					if (view.canLogout)
					{
						facebook.Logout();
					}
					break;
			}
			RefreshButton();
		}
	}
}
