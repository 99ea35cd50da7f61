/*
 * Schedules local notifications from the user's state. With full-lives notifications on, it adds
 * one for when energy or lives will be refilled, or a one-hour nudge when lives are already full.
 * With reminder notifications on, it adds a series of inactivity reminders. Times come from the
 * user's next-refill timestamps and the refill settings; texts come from localization keys.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.Hex4;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
    public class SetNotifications : Command
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public INotificationService notifications { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IFacebookService facebook { get; set; }

        [Inject]
        public IActivityConfig activity { get; set; }

        public override void Execute()
        {
            if (user.hasFullLivesNotification)
            {
                // With the energy system on, nothing is scheduled when energy is already at the
                // maximum. The full-lives nudge applies only to the lives system.
                if (settings.useEnergySystem)
                {
                    if (user.energy < settings.maxEnergy)
                    {
                        SetEnergyRefilledNotification();
                    }
                }
                else if (user.lives == settings.maxLives)
                {
                    SetFullLivesNotification();
                }
                else
                {
                    SetRefilledLivesNotification();
                }
            }
            if (user.hasReminderNotifications)
            {
                SetReminderNotifications();
            }
        }

        void SetEnergyRefilledNotification()
        {
            string title = localizationService.GetText("notification_action");
            string text = GetText("energyrefilled");
            int timeUntilFirstRefill = user.nextEnergyAt - Time.EpochTime();
            int remainingRefills = (settings.maxEnergy - user.energy - 1);
            // Example: maxEnergy 10, energy 6, refill amount 1, recharge 300 seconds and 120
            // seconds to the first refill give 3 remaining refills and 3 * 300 + 120 = 1020
            // seconds. The division is integer, and the activity flag swaps in the activity
            // recharge time.
            int secondsTillFull = (remainingRefills / settings.energyAutoRefillAmount) * (activity.energyRecharge? settings.energyRechargeTimeSecondsAct: settings.energyRechargeTimeSeconds) + timeUntilFirstRefill;
            // The extra second puts the notification just after the computed refill moment.
            DateTime date = Time.Now().AddSeconds(secondsTillFull + 1);
            notifications.AddNotification(title, text, date);
        }

        void SetFullLivesNotification()
        {
            string title = localizationService.GetText("notification_action");
            string text = GetText("noliveslost");
            // One hour from now
            DateTime date = Time.Now().AddHours(1);
            notifications.AddNotification(title, text, date);
        }

        void SetRefilledLivesNotification()
        {
            string title = localizationService.GetText("notification_action");
            string text = GetText("livesrefilled");
            int timeUntilFirstRefill = user.nextLiveAt - Time.EpochTime();
            int remainingRefills = (settings.maxLives - user.lives - 1);
            // Example: maxLives 5, 2 lives, an 1800-second interval and 600 seconds to the next
            // life give 2 * 1800 + 600 = 4200 seconds.
            int secondsTillFull = (remainingRefills * settings.lifeUpdateInterval) + timeUntilFirstRefill;
            DateTime date = Time.Now().AddSeconds(secondsTillFull + 1);
            notifications.AddNotification(title, text, date);
        }

        void SetReminderNotifications() {

            int[] daysOfInactivity = {1, 3, 7, 14, 30 ,60 ,90 ,120, 150, 180};
            foreach (var inactiveDays in daysOfInactivity)
            {
                string title = localizationService.GetText("notification_action");
                // Text keys stop at 30 days, so the 60 to 180 day reminders reuse the 30-day text.
                int daysForSyscId = inactiveDays <= 30 ? inactiveDays: 30;
                string text = GetText("noactivity_" + daysForSyscId);
                int hoursSpanned = inactiveDays * 24 - 1;//subtract an hour so the message arrives before the full day count
                // Seven days, for example, schedules the reminder 167 hours from now.
                DateTime date = Time.Now().AddHours(hoursSpanned);
                notifications.AddNotification(title, text, date);
            }
        }

        string GetText(string textId)
        {
            // Body texts share this key prefix, while titles use the unprefixed
            // notification_action key.
            string stringID = "notification_loggedout_" + textId;
            return localizationService.GetText(stringID);
        }
    }
}
