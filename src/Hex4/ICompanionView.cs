/*
 * Declares the companion HUD view. It raises activate, cancel and skill events, shows progress,
 * button and bubble, and follows CompanionState. It starts rounds, shows or hides itself, displays
 * moves and combo, and exposes its CompanionProgressView.
 */
using System;

namespace Alsanor.Hex4
{
	public interface ICompanionView : IWireableView
	{
		event Action activateCompanion;
		event Action cancelCompanion;
		event Action activateCompanionSkill;

		int movesCount { set; }

		void ShowProgress(bool vis, float progress);
		void ShowButton(bool vis);
		void HideButton();
		void ShowBubble(bool vis, string text, bool isCloseVisible, string iconName, bool isActivable);
		void UpdateState(CompanionState state);
		CompanionProgressView companionProgressView { get; }
		void StartRound();
		void Show();
		void Hide();
		void SetCompanionSkill(bool visible);
		void SetCombo(int num);
	}
}
