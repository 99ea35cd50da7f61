/*
 * Ordered list of timed merge steps with a cursor. AddStep appends a step. AdvanceToNextStep moves
 * the cursor and returns the new step, or null once the cursor is past the end.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
	public class MergeStep
	{
		public float time;
		public string typeId;
	}

	public class DelayedMerging : Hex4Component
	{
		public IList<MergeStep> steps = new List<MergeStep>();
		public int currentStepIndex;
		public float currentTime;

		public MergeStep currentStep { get {
			// The cursor may run past the list; once it does, this returns null and does not
			// throw.
			return currentStepIndex >= steps.Count ? null : steps[currentStepIndex];
		}}

		public void AddStep(float time, string typeId)
		{
			steps.Add(new MergeStep() {
				time = time,
				typeId = typeId
			});
		}

		public MergeStep AdvanceToNextStep()
		{
			currentStepIndex ++;
			return currentStep;
		}
	}
}
