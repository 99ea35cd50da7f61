/*
 * Network status overlay with wait, error text, kick-out and maintenance states that raises retry
 * or restart.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface INetScoutView : Strange.Mediators.IMediatableView
	{

		event Action onRetry;

		event Action onRestart;

		void ShowWait();

		void ShowNetError(string errorText);

		void HideAll();

		void ShowKickOut();

		void ShowMaintain();
	}
}
