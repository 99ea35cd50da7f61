/*
 * Fills the inbox from the Facebook request list and carries out the player's responses to those
 * requests. OnShow sets the texts and builds one row per available request; when the view reports
 * selected ids, each request is answered by type (replying, granting lives, energy or boost time,
 * or adding a companion helper), tracked and deleted. After the loop the request store is flushed,
 * helper data is saved if it changed, the list is rebuilt and the app UI is told to refresh. An
 * empty list closes the screen, both on first show and after the last request is answered.
 */
using System;
using System.Collections.Generic;
using Alsanor.Hex4;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class InboxMediator : ManagedMediator<IInboxView>
    {
        [Inject] public IFacebookService facebook { get; set; }

        [Inject] public IImageCachingService imageCache { get; set; }

        [Inject] public AddLifeSignal addLife { get; set; }

        [Inject] public SpeedUpBoostRefillSignal speedUpBoostRefill { get; set; }

        [Inject] public ITrackingService trackingService { get; set; }

        [Inject] public UpdateAppUISignal updateAppUI { get; set; }

        [Inject] public ISettings settings { get; set; }

        [Inject] public IUser user { get; set; }

        [Inject] public IEnergy energy { get; set; }

        [Inject] public SaveUserSignal saveUser { get; set; }

        protected override void WireUp()
        {
            view.onItemSelected += OnItemSelected;
            view.onClose += OnClose;
        }

        protected override void TearDown()
        {
            view.onItemSelected -= OnItemSelected;
            view.onClose -= OnClose;
        }

        protected override void OnShow()
        {
            view.titleText = localizationService.GetText("ui_inbox_title");
            view.acceptText = localizationService.GetText("button_accept");
            UpdateItemList();
            base.OnShow();
        }

        /// <summary>
        /// Destroys the old rows first, so each call rebuilds the list from the current requests;
        /// the loop index becomes the row position in the view.
        /// </summary>
        private void UpdateItemList()
        {
            view.CleanUp();
            var availableRequests = facebook.requestService.availableRequests;
            for (int i = 0, count = availableRequests.Count; i < count; i++)
            {
                var request = availableRequests[i];
                string id = request.id;
                UnityEngine.Sprite portrait = imageCache.GetImage("fb" + request.senderId);
                string type = request.type;
                string header, subheader;

                // Boost requests append their boost type to the type string, which the view uses
                // for the icon name, so a boost_type of "A" turns "send_boost_speedup" into
                // "send_boost_speedup_A".
                if (request.type == "ask_for_boost_speedup" || request.type == "send_boost_speedup")
                {
                    header = localizationService.GetText("ui_message_label_" + request.type, request.senderName);
                    subheader = localizationService.GetText("ui_message_subheader_" + request.type);
                    type += "_" + request.data["boost_type"];
                }
                else if (request.type == "ask_for_companion_precharge")
                {
                    header = localizationService.GetText("ui_message_label_" + request.type, request.senderName);
                    // The precharge setting is multiplied by 100 before it is formatted into the
                    // subheader.
                    subheader = localizationService.GetText("ui_message_subheader_" + request.type, settings.levelPrecharge * 100);
                }
                else if (request.type == "ask_for_energy" || request.type == "send_energy" || request.type == "thanks_for_energy")
                {
                    header = localizationService.GetText("ui_message_label_" + request.type, request.senderName, settings.facebookRequestEnergyAmout);
                    subheader = localizationService.GetText("ui_message_subheader_" + request.type, settings.facebookRequestEnergyAmout);
                }
                else if (request.type == "send_companion_precharge")
                {
                    // The stored level is shown one higher, so a level of 0 appears as 1.
                    int level = Convert.ToInt32(request.data["level"]);
                    header = localizationService.GetText("ui_message_label_" + request.type, request.senderName);
                    subheader = localizationService.GetText("ui_message_subheader_" + request.type, level + 1);
                }
                else
                {
                    header = localizationService.GetText("ui_message_label_" + request.type, request.senderName);
                    subheader = localizationService.GetText("ui_message_subheader_" + request.type);
                }

                view.AddMessage(i, id, header, subheader, type, portrait);
            }

            // With nothing left to show the inbox closes itself, which also happens after the last
            // request is answered.
            if (availableRequests.Count == 0)
            {
                OnClose();
            }
        }

        /// <summary>
        /// Handles one tapped row or the accept-all list; the button sound plays once per call, not
        /// once per request.
        /// </summary>
        private void OnItemSelected(IList<string> idList)
        {
            var helperListChanged = false;

            audioService.Play(AudioId.NeutralButton, true);

            foreach (var requestId in idList)
            {
                var request = facebook.requestService.GetFacebookRequest(requestId);
                IDictionary<string,object> data = new Dictionary<string,object>();

                // Ask requests are answered with the matching send request, send requests grant
                // their reward and, for lives and energy, send thanks back, and thanks requests
                // grant the reward only; other types are only tracked and deleted.
                switch (request.type)
                {
                    case "ask_for_life":
                        EnqueueRequest("send_life", request.senderId);
                        break;
                    case "send_life":
                        addLife.Dispatch();
                        EnqueueRequest("thanks_for_life", request.senderId);
                        break;
                    case "thanks_for_life":
                        addLife.Dispatch();
                        break;
                    case "ask_for_energy":
                        EnqueueRequest("send_energy", request.senderId);
                        break;
                    case "send_energy":
                        AddEnergy();
                        EnqueueRequest("thanks_for_energy", request.senderId);
                        break;
                    case "thanks_for_energy":
                        AddEnergy();
                        break;
                    case "ask_for_boost_speedup":
                        // The boost type is copied into a fresh dictionary so the reply carries
                        // it; EnqueueRequest then adds the "type" key.
                        data["boost_type"] = request.data["boost_type"];
                        EnqueueRequest("send_boost_speedup", request.senderId, data);
                        break;
                    case "send_boost_speedup":
                        BoostType boostType = EnumUtils.ParseEnum<BoostType>((string)request.data["boost_type"]);
                        speedUpBoostRefill.Dispatch(boostType, settings.boostSpeedupTime);
                        break;
                    case "ask_for_companion_precharge":
                        data["level"] = request.data["level"];
                        EnqueueRequest("send_companion_precharge", request.senderId, data);
                        break;
                    case "send_companion_precharge":
                        string senderId = request.senderId;
                        int level = Convert.ToInt32(request.data["level"]);

                        facebook.companionPrechargeService.AddHelper(level, senderId);
                        // Only this branch changes data that must be saved through
                        // SavePersistentData after the loop.
                        helperListChanged = true;
                        break;
                }
                trackingService.TrackFacebookRequestsResponse(request.type.ToLower(), request.senderId, request.id);

                // Each answered request is deleted; the deletions are flushed once after the loop
                // rather than per request.
                facebook.requestService.DeleteRequest(requestId);
            }

            facebook.requestService.Flush();

            if (helperListChanged)
            {
                facebook.SavePersistentData();
            }

            // Rebuilding here removes the answered rows and closes the inbox if none remain.
            UpdateItemList();

            updateAppUI.Dispatch();
        }

        /// <summary>
        /// Energy is only added while the user is below the maximum; for example, at 5 of 5 nothing
        /// is added or saved.
        /// </summary>
        private void AddEnergy()
        {
            if (user.energy < energy.maxEnergy)
            {
                user.energy += settings.facebookRequestEnergyAmout;
                saveUser.Dispatch(true);
            }
        }

        /// <summary>
        /// Writes the request type into the data under "type", creating an empty dictionary when
        /// none is given; the energy amount is passed to every message text whether or not the text
        /// uses it.
        /// </summary>
        private void EnqueueRequest(string requestType, string senderId, IDictionary<string,object> data = null)
        {
            if (data == null)
            {
                data = new Dictionary<string,object>();
            }

            data["type"] = requestType;

            facebook.requestService.EnqueueAppRequest(requestType, senderId,
                localizationService.GetText("fb_request_title_" + requestType),
                localizationService.GetText("fb_request_message_" + requestType, settings.facebookRequestEnergyAmout),
                data);
        }

        private void OnClose()
        {
            audioService.Play(AudioId.NeutralButton, true);
            // Closing is requested through the managed-view event, using this screen's id followed
            // by "!Close".
            managedViewEvent.Dispatch(_screenId + "!Close");
        }
    }
}
