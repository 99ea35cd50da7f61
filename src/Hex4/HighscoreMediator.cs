/*
 * Builds the friends highscore list for the current level and turns clicks on it into requests.
 * OnRegister subscribes UpdateView to friend score updates, image updates, the app UI refresh
 * signal and level changes, and OnRemove unsubscribes the same set. Each of those triggers
 * therefore rebuilds the whole list from scratch. UpdateView clears the view, sorts the players by
 * score, adds one item per player and collects the ids that can still be sent to into
 * _sendToAllList. A click on an item becomes a single request through the Facebook MFS service.
 */
using System.Collections.Generic;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using Alsanor.NumberUtils;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	public class HighscoreMediator : Mediator<IHighscoreView>
	{
		//services for data
		[Inject]
		public IFacebookService facebookService {
			get;
			set;
		}

		[Inject]
		public ILevelList levelList {
			get;
			set;
		}

		[Inject]
		public IUser user {
			get;
			set;
		}

		[Inject]
		public ILocalizationService localizationService {
			get;
			set;
		}

		[Inject]
		public UpdateAppUISignal updateAppUI {
			get;
			set;
		}

		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged {
			get;
			set;
		}

		//service for images(for friends sorted only with score
		[Inject]
		public IImageCachingService imageCachingService {
			get;
			set;
		}

		[Inject]
		public IAudioService audioService {
			get;
			set;
		}

		[Inject]
		public IMFS mfs {
			get;
			set;
		}

		[Inject]
		public ManagedViewEventSignal managedViewEvent {
			get;
			set;
		}

		[Inject]
		public ISettings settings {
			get;
			set;
		}

		[Inject]
		public ICommonConfirm commonConfirmContext {
			get;
			set;
		}

		//list of possible send targets
		private List<string> _sendToAllList;

		public override void OnRegister ()
		{
			view.titleText = localizationService.GetText ("ui_highscore_title");
			view.buttonText = localizationService.GetText ("ui_highscore_sendall");
			view.onSendToAll += OnSendToAll;
			view.onItemClicked += OnItemClicked;
			facebookService.friendScoresService.onFriendScoresUpdate += UpdateView;
			facebookService.imageService.onImageUpdate += UpdateView;
			updateAppUI.AddListener (UpdateView);
			currentLevelIndexChanged.AddListener (UpdateView);
			// Called once right away so the view shows data before any subscribed event fires.
			UpdateView ();
		}

		public override void OnRemove ()
		{
			view.onSendToAll -= OnSendToAll;
			view.onItemClicked -= OnItemClicked;
			facebookService.friendScoresService.onFriendScoresUpdate -= UpdateView;
			facebookService.imageService.onImageUpdate -= UpdateView;
			updateAppUI.RemoveListener (UpdateView);
			currentLevelIndexChanged.RemoveListener (UpdateView);
		}

		public void UpdateView ()
		{
			view.Clear ();
		
			//Get current times for time-limitation on send-buttons
			int timeNow = Time.EpochTime ();
		
			view.thousandsSeparator = localizationService.GetText ("thousands_separator");
			// The same index drives the fetch, the sort key and each item's score, so all three
			// refer to one level.
			int levelIndex = levelList.currentLevelIndex;
			List<FacebookUser> usersForLevel = facebookService.GetUsersWithScoresForLevel (levelIndex);

			//Clear list for users to send to
			_sendToAllList = new List<string> ();
		
			if (usersForLevel.Count > 0) {
				FacebookUser localPlayer = null;
				for (int i = 0; i < usersForLevel.Count; ++i) {
					FacebookUser user = usersForLevel [i];
					if (user.isLocalPlayer) {
						// The local player's entry takes its scores from the injected user, so the
						// list shows the local score as it is now rather than what the friend
						// score service last returned.
						user.levelScores = this.user.levelScores;
						localPlayer = user;
						break;
					}
				}
				// Sorts in descending order: scores 300, 900 and 500 become 900, 500, 300. The
				// index i below is this rank, and the item shows it as i + 1.
				usersForLevel.Sort ((a, b) => b.GetScoreForLevel (levelIndex).CompareTo (a.GetScoreForLevel (levelIndex)));
				// The view centres on this index. IndexOf runs after the sort, so it is the local
				// player's rank; with no local player in the list it falls back to the top entry.
				int localPlayerIdx = localPlayer == null ? 0 : usersForLevel.IndexOf (localPlayer);
			
				for (int i = 0; i < usersForLevel.Count; ++i) {
					IFacebookUser facebookUser = usersForLevel [i];
					var image = imageCachingService.GetImage (facebookUser.imageId);
					// The local player gets no send button. Everyone else gets an energy or a life
					// button, depending on settings.useEnergySystem.
					var itemData = new HighscoreItemData {
						index = i,
						name = facebookUser.name,
						score = facebookUser.GetScoreForLevel (levelIndex),
						sprite = image,
						facebookId = facebookUser.facebookId,
						sendType = facebookUser.isLocalPlayer ? HighscoreItemData.FacebookSendType.None : settings.useEnergySystem ? HighscoreItemData.FacebookSendType.Energy : HighscoreItemData.FacebookSendType.Life,
						sendAvailable = GetSendingAvailable (facebookUser, timeNow)
					};
				
					// Only friends whose block time has passed join the send-to-all list. An empty
					// list hides the send-all button below.
					if (itemData.sendAvailable && itemData.sendType != HighscoreItemData.FacebookSendType.None) {
						_sendToAllList.Add (facebookUser.facebookId);
					}
				
					view.AddScore (itemData, localPlayerIdx, usersForLevel.Count);
				}
			}
		
			//Decide if content should be shown or not
			view.SetContentAvailable (usersForLevel.Count > 0, settings.useEnergySystem, _sendToAllList.Count > 0);
		}

		private bool GetSendingAvailable (Alsanor.Hex4.IFacebookUser user, int timeNow)
		{
			// A friend is sendable once the last request time plus the block duration lies before
			// now. With timer 1000, duration 3600 and now 4700, 4600 < 4700 gives true; at now
			// 4600 it is still blocked.
			return user.GetRequestTimer (settings.useEnergySystem ? "send_energy" : "send_life") + settings.requestBlockDurationLives < timeNow;
		}

		private void OnSendToAll ()
		{
			// The send-all button plays a click sound and opens the shared confirm view in state 5
			// with a localized tip; _sendToAllList is not read here.
			audioService.Play (AudioId.NeutralButton, true);
		
			commonConfirmContext.descLabel = localizationService.GetText ("common_tips_facebook_unavaliable");
			commonConfirmContext.state = 5;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}

		private void OnItemClicked (string id)
		{
			// The request type sets both the payload type and the localization keys, so
			// "send_energy" reads "fb_request_title_send_energy". Only the clicked id is sent.
			string requestType = settings.useEnergySystem ? "send_energy" : "send_life";
			Dictionary<string, object> dataDict = new Dictionary<string, object> { { "type", requestType } };
			facebookService.mfsService.SendRequests (requestType, new List<string> { id },
				localizationService.GetText ("fb_request_title_" + requestType),
				localizationService.GetText ("fb_request_message_" + requestType, settings.facebookRequestEnergyAmout),
				dataDict
			);
		}
	}
}
