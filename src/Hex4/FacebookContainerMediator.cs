using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Gives a Facebook container the content of the current login state when it is mediated and
	/// each time the player logs in or out; content that the container made anew gets its
	/// mediators.
	/// </summary>
	public class FacebookContainerMediator : Mediator<IFacebookContainerView>
	{
		[Inject]
		public IFacebookService facebook { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			facebook.onLogin += OnFacebookStatusChanged;
			facebook.onLogout += OnFacebookStatusChanged;
			OnFacebookStatusChanged();
		}

		public override void OnRemove()
		{
			facebook.onLogin -= OnFacebookStatusChanged;
			facebook.onLogout -= OnFacebookStatusChanged;
			base.OnRemove();
		}

		private void OnFacebookStatusChanged()
		{
			if (view.FacebookStatusChanged(facebook.state))
			{
				Mediate(view.subView);
			}
		}
	}
}
