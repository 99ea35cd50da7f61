using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The tutorial of one level: its steps (the "steps" list of the level's entry in the
    /// tutorials config, each read by TutorialStep) and the step the player is at. Before the
    /// first IncrementStep no step is current (stepIndex -1) but the tutorial is active; it ends
    /// when IncrementStep moves past the last step. A tutorial without steps is never active.
    /// </summary>
    public class Tutorial : ITutorial
    {
        private const string STEPS = "steps";

        private readonly List<TutorialStep> _steps = new List<TutorialStep>();

        public Tutorial()
        {
            stepIndex = -1;
        }

        public bool isActive
        {
            get { return hasSteps && !IsTutorialEnd(); }
        }

        public bool hasSteps
        {
            get { return _steps.Count > 0; }
        }

        /// <summary>The current step's setting; false when no step is current.</summary>
        public bool touchToContinue
        {
            get
            {
                TutorialStep step = GetCurrentStep();
                return step != null && step.touchToContinue;
            }
        }

        public int stepIndex { get; private set; }

        public int currentMoveNum { get; set; }

        public TutorialStep GetCurrentStep()
        {
            return stepIndex >= 0 && stepIndex < _steps.Count ? _steps[stepIndex] : null;
        }

        /// <summary>Moves to the next step; false when there is none (the tutorial has ended).</summary>
        public bool IncrementStep()
        {
            if (stepIndex < _steps.Count)
            {
                stepIndex++;
            }
            return GetCurrentStep() != null;
        }

        public void Reset()
        {
            stepIndex = -1;
            currentMoveNum = 0;
            foreach (TutorialStep step in _steps)
            {
                step.Reset();
            }
        }

        public bool IsTutorialEnd()
        {
            return !hasSteps || stepIndex >= _steps.Count;
        }

        public void Update(JSONNode data)
        {
            _steps.Clear();
            if (data != null)
            {
                JSONArray steps = data.GetCollection(STEPS, null);
                if (steps != null)
                {
                    foreach (JSONNode node in steps)
                    {
                        TutorialStep step = new TutorialStep();
                        step.Update(node);
                        _steps.Add(step);
                    }
                }
            }
            Reset();
        }
    }
}
