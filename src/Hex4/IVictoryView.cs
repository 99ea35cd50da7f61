/*
 * Victory screen contract that adds objective display from IObjectivesView to the wireable view.
 * It raises button and audio events and is filled through setters for stars, score, awards,
 * mini-level progress, next unlocks and activity.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IVictoryView : IObjectivesView, IWireableView
	{
		event Action onNext;
		event Action onRetry;
		event Action onQuit;
		event Action onScreenShot;
		/// <summary>
		/// playStarAudio carries an int, while playVictorySound carries nothing.
		/// </summary>
		event Action<int> playStarAudio;
		event Action playVictorySound;
		event Action onMiniQuit;
		

		string titleText { set; }
		string awardTitleText { set; }

		int currentFightAvatar{ get;  set;}

		void SetStars(int value, bool animate);
		/// <summary>
		/// The text prefix and thousands separator come from the caller, not the view, and the star
		/// count is passed along with the score.
		/// </summary>
		void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars);
		void SetHappinessScore(int happinessScore, string thousandsSeparator);
		void SetRefillBadge(bool visible);
		void SetShareButton(bool visible);
		/// <summary>
		/// Sets four award values in one call: coin, coinEx, energy and an avatar ID.
		/// </summary>
		void SetAward(int coin, int coinEx, int energy, int avatarID);
		void SetStr(string title, string desc);
		void InitIcons (IList<ObjectiveProgress> progress);

		void SetMiniLevelsProgress(List<int> states);
		void SetLevelNum(int maxLevel, int currLevel, List<int> checkList);

		void SetNextCorner (string pic, string desc, float progress);
		void SetNextAvatar (string pic, string desc);
		void SetActivity(IActivityConfig activity);
	}
}
