/*
 * Intro screen contract. The view raises GPGC login, start and first-start events, and receives
 * StartGame, AddHelpShift and the isGPGCLogin flag back.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IIntroView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onLoginGPGC;
		event Action onStart;
		event Action onFirstStart;

		void AddHelpShift(string identifier);
		void StartGame();
		bool isGPGCLogin { set; }
	}
}
