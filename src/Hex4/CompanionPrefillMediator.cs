using System.Collections.Generic;
using GAF;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public class CompanionPrefillMediator : Mediator<ICompanionPrefillView>
	{
		private bool showFakeFriend;

		/// <summary>
		/// Initializes a new instance of the <see cref="Alsanor.Hex4.CompanionPrefillMediator"/> class.
		/// </summary>
		public CompanionPrefillMediator()
		{

		}

		/// <summary>
		/// Gets or sets the level list.
		/// </summary>
		/// <value>The level list.</value>
		[Inject]
		public ILevelList levelList { get; set; }

		/// <summary>
		/// Gets or sets the facebook service.
		/// </summary>
		/// <value>The facebook service.</value>
		[Inject]
		public IFacebookService facebook { get; set; }

		/// <summary>
		/// Gets or sets the image service.
		/// </summary>
		/// <value>The image service.</value>
		[Inject]
		public IImageCachingService imageCachingService { get; set; }

		/// <summary>
		/// Gets or sets the managed view event.
		/// </summary>
		/// <value>The managed view event.</value>
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		/// <summary>
		/// Gets or sets the MFS messaging service.
		/// </summary>
		/// <value>The MFS messaging service.</value>
		[Inject]
		public IMFS mfs { get; set; }

		/// <summary>
		/// Gets or sets the settings.
		/// </summary>
		/// <value>The settings.</value>
		[Inject]
		public ISettings settings { get; set; }

		/// <summary>
		/// Gets or sets the tutorial list.
		/// </summary>
		/// <value>The tutorial list.</value>
		[Inject]
		public ITutorialList tutorialList { get; set; }

		/// <summary>
		/// Gets or sets the localization service.
		/// </summary>
		/// <value>The localization service.</value>
		[Inject]
		public ILocalizationService localizationService { get; set; }

		/// <summary>
		/// Called when mediator is attached to view.
		/// </summary>
		public override void OnRegister()
		{
			// Read once at registration, so a settings change only takes effect when the mediator
			// is registered again.
			showFakeFriend = settings.prechargeFeature == PrechargeFeatureStatusId.PrefilledWithAFriend;

			view.prefillPercentage = settings.levelPrecharge;
			view.notAvailableText = localizationService.GetText("ui_precharge_not_available");
			view.availableText = localizationService.GetText("ui_prefill_ask_friends");

			facebook.onLogin += OnFacebookStateChanged;
			facebook.onLogout += OnFacebookStateChanged;
			facebook.requestService.onRequestsUpdate += UpdateView;
			view.onShow += UpdateView;
			view.onAskFriend += AskFriends;

			// Run once at registration so the panel matches the current sign-in state before any
			// login or logout event fires.
			OnFacebookStateChanged();
		}

		/// <summary>
		/// Called when mediator is removed to view.
		/// </summary>
		public override void OnRemove()
		{
			// Mirrors every subscription made in OnRegister, so the services hold no handler of
			// this mediator after removal.
			facebook.onLogin -= OnFacebookStateChanged;
			facebook.onLogout -= OnFacebookStateChanged;
			facebook.requestService.onRequestsUpdate -= UpdateView;
			view.onShow -= UpdateView;
			view.onAskFriend -= AskFriends;
		}

		private void AskFriends()
		{
			// The level index goes out with the request, so a reply can be matched to the level it
			// was asked for.
			mfs.type = "ask_for_companion_precharge";
			mfs.includeUsersPlayingGame = true;
			mfs.parameters = new Dictionary<string, object>
			{
				{ "level", levelList.currentLevelIndex }
			};
			// Players already helping with this level are passed as ignored users, so they are not
			// asked a second time.
			mfs.ignoreUsers = facebook.companionPrechargeService.GetHelperForLevel(levelList.currentLevelIndex);
			managedViewEvent.Dispatch("!AskFriends");
		}

		private void RefreshContentVisibilty()
		{
			// A level counts as available for precharge only when its tutorial has no steps.
			var tutorial = tutorialList.GetTutorial(levelList.level.name);
			view.RefreshContentVisbility(facebook.state == FacebookState.LoggedIn, !tutorial.hasSteps);
		}

		private void OnFacebookStateChanged()
		{
			if(view.FacebookStatusChanged(facebook.state))
			{
				Mediate(view.subView);
			}

			UpdateView();
		}

		private void UpdateView()
		{
			RefreshContentVisibilty();
			// Helpers are only refreshed while the locked-in content is active, that is when
			// signed in and the level has no tutorial steps.
			if (view.lockedInContent.activeInHierarchy)
			{
				view.ResetHelpers();
				List<FacebookUser> companionHelperList = facebook.companionPrechargeService.GetHelperForLevel(levelList.currentLevelIndex);
				int addOffset = 0;
				if (showFakeFriend)
				{
					addOffset = 1;
				}

				NGUITools.SetActive(view.fakeFriend.gameObject, showFakeFriend);
	
				if (companionHelperList.Count > 0)
				{
					for (int i = 0; i < companionHelperList.Count; i++)
					{
						// With the offset, helper i fills slot i + 1; AddHelper ignores any index
						// past the slot list, so surplus helpers are not shown.
						view.AddHelper(i + addOffset, imageCachingService.GetImage(companionHelperList[i].imageId));
					}
				}
			}
		}
	}
}
