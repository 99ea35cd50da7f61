/*
 * Declares the in-game HUD, combining the objectives view with a wired view. It is initialised
 * with star positions and a thousands separator. It is then refreshed with score, stars, moves,
 * hint messages, the bonus item and the out-of-moves animation, and it raises pause, new star and
 * application quit events.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IGameHUDView : IObjectivesView, IWireableView
	{
		event Action onPause;
		event Action<int> onNewStarActivate;
		event Action onApplicationQuit;

		string movesText { set; }
		string movesText_s { set; }

		void RefreshScoreAndObjectives(int score, bool animated);
		void RefreshStars();
		void RefreshMoves(string moves, bool isWarning, int amount);
		void Init(IList<int> starPosition, string thousandsSeparator);
		void ShowHintMessage(string text, HintMessageType type);
		void SetBonusItem(string iconName, string itemName, int rare);
		void PlayOutMoveAniamtion(int leftMoves);
		void HidePause();
	}
}
