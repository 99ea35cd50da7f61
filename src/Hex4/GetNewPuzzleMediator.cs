/*
 * Drives the new-picture screen: on refresh it picks the button layout from the user's level
 * progress and settings, shows the user's new picture and plays a result sound. Confirm sends the
 * quit-game signal toward the puzzle screen, and cancel raises a cancel event for the screen.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4 {
    public class GetNewPuzzleMediator : ManagedMediator<IGetNewPuzzleView> {
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public QuitGameSignal quitGameSignal { get; set; }
        [Inject]
        public ISettings settings { get; set; }
        [Inject]
        public ILevelList levelList { get; set; }

        protected override void WireUp() {
            view.onCancel += OnCancel;
            view.onConfirm += OnConfirm;
        }

        protected override void TearDown() {
            view.onCancel -= OnCancel;
            view.onConfirm -= OnConfirm;
        }

        public override void RefreshView() {
            // True only when the current level sits just below the highest reached and that
            // highest is listed in forceToNextLevel; e.g. current 4, max 5 and a list holding 5
            // gives true.
            view.SetButtonType( levelList.currentLevelIndex + 1 == user.maxLevelIndex
                && settings.forceToNextLevel.Contains(user.maxLevelIndex));
            view.Refresh();
            view.SetNewPic(user.newPicId);

            audioService.Play(AudioId.GachaResult);
        }

        private void OnConfirm() {
            quitGameSignal.Dispatch("!ShowPuzzle");
            audioService.Play(AudioId.NeutralButton);
        }

        private void OnCancel() {
            audioService.Play(AudioId.NeutralButton);
            managedViewEvent.Dispatch("!Cancel");
        }
    }
}
