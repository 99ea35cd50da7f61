/*
 * Step-based tutorial state refreshed from JSON, moved forward by IncrementStep, which returns a
 * bool, and put back by Reset.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ITutorial : IUpdateable
	{
		bool isActive { get; }
		bool hasSteps { get; }
		bool touchToContinue { get; }
		int stepIndex { get; }

		TutorialStep GetCurrentStep ();
		bool IncrementStep ();
		void Reset ();
		bool IsTutorialEnd ();
		int currentMoveNum{ get; set;}
	}
}
