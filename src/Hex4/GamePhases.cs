/*
 * Keeps one registered phase per PhaseType and switches between them. Enter stops the current
 * phase, logs the change, stores the new type and calls the new phase's Enter with it. Update
 * forwards every tick to whichever phase is current. A phase has to be added with Add before Enter
 * or Update uses its type.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class GamePhases : IGamePhases
    {
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public PhaseType currentType { get; private set; }

        public IPhase currentPhase { get { return _phases[currentType]; } }

        private IDictionary<PhaseType, IPhase> _phases = new Dictionary<PhaseType, IPhase>();

        public GamePhases() { }

        public void Add(PhaseType type, IPhase phase)
        {
            // A second phase added for the same type replaces the first.
            _phases[type] = phase;
        }

        public void Enter(PhaseType type)
        {
            // The old phase is stopped before currentType changes, because currentPhase is looked
            // up from currentType.
            Stop();
            Log.Info("PHASE TRANSITION: " + currentType + " -> " + type);
            currentType = type;
            Start();
        }

        private void Stop()
        {
            if (currentPhase != null)
            {
                currentPhase.Stop();
            }
        }

        private void Start()
        {
            currentPhase.Enter(currentType);
        }

        public void Update()
        {
            currentPhase.Update();
        }
    }
}
