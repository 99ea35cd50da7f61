/*
 * Victory screen for mini games that also shows objectives. It raises next, retry, quit,
 * screenshot, star audio, victory sound and mini-quit events. It receives stars, a score with a
 * prefix and thousands separator, a happiness score, award amounts, objective icons, level
 * progress and previews of what comes next. The stars and score setters take an animate flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IMiniVictoryView : IObjectivesView, IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onNext;
		event Action onRetry;
		event Action onQuit;
		event Action onScreenShot;
		event Action<int> playStarAudio;
		event Action playVictorySound;
		event Action onMiniQuit;

		string titleText { set; }
		string awardTitleText { set; }

		int currentFightAvatar { get; set; }

		void SetStars(int value, bool animate);
		void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars);
		void SetHappinessScore(int happinessScore, string thousandsSeparator);

		void SetRefillBadge(bool visible);
		void SetShareButton(bool visible);
		void SetAward(int coin, int coinEx, int energy, int avatarID);

		void SetStr(string title, string desc);

		void InitIcons(IList<ObjectiveProgress> progress);

		void SetMiniLevelsProgress(List<int> states);

		void SetLevelNum(int maxLevel, int currLevel, List<int> checkList);

		/// <summary>
		/// progress is a float, and this signature sets no range for it.
		/// </summary>
		void SetNextCorner(string pic, string desc, float progress);

		void SetNextAvatar(string pic, string desc);
	}
}
