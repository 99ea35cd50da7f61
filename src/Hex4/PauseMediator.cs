/*
 * Mediates the in-game pause screen. WireUp subscribes to resume, quit and replay and sets up the
 * sound and music toggles with handlers, while RefreshView sets the localized texts and sets the
 * toggles up again with null handlers. Resume dispatches ResumeGameSignal and "!Resume"; Replay
 * dispatches CancelGameSignal, then RestartLevelSignal; Quit cancels the game and picks where to
 * go next. Toggling sound or music updates the user, applies both preferences to the audio service
 * and writes the user's local export to disk.
 */
using System;
using Alsanor.Foundation;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
		public class PauseMediator : ManagedMediator<IPauseView>
		{
			[Inject]
			public ResumeGameSignal resumeGame{ get; set; }
			
			[Inject]
			public ILevelList levelList{ get; set; }
			
			[Inject]
			public IUser user{ get; set; }
			
			[Inject]
			public IUserDataService userData{ get; set; }
			
			[Inject]
			public RestartLevelSignal restartLevel{ get; set; }
			
			[Inject]
			public IRoundStats roundStats{ get; set; }
			
			[Inject]
			public SaveUserSignal saveUser{ get; set; }
			
			[Inject]
			public CancelGameSignal cancelGame{ get; set; }
			
			protected override void WireUp()
			{
				view.onResume += Resume;
				view.onQuit += Quit;
				view.onReplay += Replay;
				InitOptions(true);
				base.WireUp();
			}
			
			protected override void TearDown()
			{
				view.onResume -= Resume;
				view.onQuit -= Quit;
				view.onReplay -= Replay;
				base.TearDown();
			}
			
			public override void RefreshView()
			{
				// The title shows a 1-based level number: a currentLevelIndex of 0 is shown as 1.
				view.pausedTitleText = localizationService.GetText("ui_pause_title", levelList.currentLevelIndex  + 1);
				view.buttonResumeText = localizationService.GetText("button_resume");
				view.buttonQuitText = localizationService.GetText("button_quit");
				view.buttonReplayText = localizationService.GetText("button_replay");
				InitOptions(false);
			}
			
			private void InitOptions(bool withHandlers)
			{
				string optionLeftText = localizationService.GetText("ui_settings_left_option");
				string optionRightText = localizationService.GetText("ui_settings_right_option");
				string soundOptionText = localizationService.GetText("ui_settings_sound_option");
				string musicOptionText = localizationService.GetText("ui_settings_music_option");
				
				// The cast gives the conditional a type, since a method group and a bare null have
				// no common type.
				view.InitSoundOption(user.hasSound, soundOptionText, optionLeftText, optionRightText, withHandlers ? OnSound : (Action<bool>)null);
				view.InitMusicOption(user.hasMusic, musicOptionText, optionLeftText, optionRightText, withHandlers ? OnMusic : (Action<bool>)null);
			}
			
			private void Resume()
			{
				audioService.Play(AudioId.NeutralButton, true);
				resumeGame.Dispatch();
				managedViewEvent.Dispatch(_screenId + "!Resume");
			}
			
			private void Quit()
			{
				audioService.Play(AudioId.NeutralButton, true);
				cancelGame.Dispatch();
				int levelIndex = levelList.currentLevelIndex;
				
				// Normal levels with at least one move dispatch this screen's "!Quit", and with
				// zero moves go straight to "!ShowWorldMap". Mini levels dispatch
				// "!ShowMiniLevel", and any other type dispatches nothing after cancelGame.
				if (LevelType.GetLevelType (levelIndex) == LevelType.TypeID.Normal) {
					if (roundStats.moves > 0) {
						managedViewEvent.Dispatch (_screenId + "!Quit");
					} else {
						managedViewEvent.Dispatch("!ShowWorldMap");
					}
				} else if (LevelType.GetLevelType(levelIndex) == LevelType.TypeID.Mini) {
					managedViewEvent.Dispatch(_screenId + "!ShowMiniLevel");
				}
			}
			
			private void Replay()
			{
				audioService.Play(AudioId.NeutralButton, true);
				cancelGame.Dispatch();
				restartLevel.Dispatch(_screenId);
			}
			
			private void OnSound(bool isOn)
			{
				user.hasSound = isOn;
				SaveLocal();
			}
			
			private void OnMusic(bool isOn)
			{
				user.hasMusic = isOn;
				SaveLocal();
			}
			
			private void SaveLocal()
			{
				// Both flags are passed on every toggle, so changing one re-applies the other's
				// current value too.
				audioService.SetUserPreferences(user.hasMusic, user.hasSound);
				userData.WriteToDisk(user.ExportLocal());
			}

		}
}
