/*
 * Movement plan made of timed steps, each with a target position, target time, direction and wait
 * flag, plus a cursor into the list. Callers append with AddStep, advance with AdvanceToNextStep
 * and read the current, previous, next and last steps, each of which is null outside the list. The
 * delay is tracked with its own set flag, so an explicit delay of zero still counts as set.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	internal class MoveStep
	{
		public Vector2 targetPosition;
		public float targetTime;
		public int direction;
		public bool isWaitStep;
	}

	class MovePath : Hex4Component
	{
		public IList<MoveStep> steps = new List<MoveStep>();
		public float currentTime;
		public int currentStepIndex;

		private float _delay;
		private bool _hasDelay = false;
		public float delay { get { 
						return _delay; 
				} set {
						_delay = value;
						_hasDelay = true;
				}
		}

		public bool hasDelay { get {
				return _hasDelay;
		}}

		public bool hasSteps { get {
			return steps.Count > 0;
		}}

		public MoveStep currentStep { get {
			return currentStepIndex >= steps.Count ? null : steps[currentStepIndex];
		}}

		public MoveStep previousStep { get {
			int i = currentStepIndex - 1;
			bool isValidIndex = i >= 0 && i < steps.Count;
			return isValidIndex ? steps[i] : null;
		}}

		public MoveStep nextStep { get {
			// With 3 steps and the cursor at 2, 2 < 2 fails, so there is no next step.
			bool hasNextStep = currentStepIndex < steps.Count - 1;
			return hasNextStep ? steps[currentStepIndex+1] : null;
		}}

		public MoveStep lastStep { get {
			return steps.Count <= 0 ? null : steps[steps.Count-1];
		}}
		
		public MoveStep AdvanceToNextStep()
		{
			currentStepIndex ++;
			return currentStep;
		}

		public void TrimWaitingStepsAtEnd ()
		{
			// Walks back from the end and removes only the trailing run of wait steps; a wait step
			// that comes before a move step stays.
			for (int i = steps.Count-1; i >= 0 ; i--)
			{
				if (steps[i].isWaitStep)
				{
					steps.RemoveAt(i);
				}
				else
				{
					break;
				}
			}
		}

		public void AddStep(Vector2 targetPosition, float targetTime, int direction, bool isWaitStep = false)
		{
			MoveStep step = new MoveStep()
			{
				targetPosition = targetPosition,
				targetTime = targetTime,
				direction = direction,
				isWaitStep = isWaitStep
			};
			steps.Add(step);
		}
	}
}
