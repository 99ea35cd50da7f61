/*
 * Tracks a companion's charge toward a required amount, its state and its input and localization
 * settings. Charge adds charge only while the state is Charging and the charge is below the
 * required amount, reports it to the injected passive skill data, and switches to Ready when it is
 * full. totalCharge keeps a running sum that Reset does not clear.
 */
using System;
using Entitas;

namespace Alsanor.Hex4
{
    public class Companion : ICompanion
    {
        /// <summary>
        /// Float divided by an int gives a float ratio, for example 6 of 10 gives 0.6.
        /// </summary>
        public float chargeLevel { get { return _currentCharge / requiredCharge; } }

        public ColorId currentColor { get; set; }
        public int requiredCharge { get; set; }
        public float totalCharge { get; private set; }

        public CompanionState state
        {
            get { return _state; }
            set { _state = value; }
        }

        public string descriptionLocalizationKey { get; set; }

        public LocalizationService.LocalizationKey runningLocalizationKey { get; set; }

        public bool isCancelable { get; set; }

        public int movesAmount { get; set; }

        public int remainingMoves { get; set; }

        public CompanionInputType inputType { get; set; }

        public float currentCharge { get { return _currentCharge; } set { _currentCharge = value; } }
        public int skillID { get; set; }

        private float _currentCharge { get; set; }

        public string currentState { get; set; }

        private CompanionState _state;

        [Inject]
        public IPassiveSkillDataPerRound passiveSkillData { get; set; }

        /// <summary>
        /// Empty keys here keep both localization properties non-null until real keys are assigned.
        /// </summary>
        public Companion()
        {
            descriptionLocalizationKey = string.Empty;
            runningLocalizationKey = new LocalizationService.LocalizationKey(string.Empty);
        }

        /// <summary>
        /// For example, with requiredCharge 10, current 8 and amount 5 while Charging, the current
        /// charge is capped at 10, the state becomes Ready, and totalCharge still grows by the full
        /// 5.
        /// </summary>
        public void Charge(float amount)
        {
            if (ShouldCharge())
            {
                passiveSkillData.AddCharge(this, amount);
                _currentCharge = Math.Min(_currentCharge + amount, requiredCharge);
                if (_currentCharge >= requiredCharge)
                {
                    state = CompanionState.Ready;
                }
            }
            // Runs after the state change above, so the charge that fills the companion also
            // counts toward totalCharge.
            if (state == CompanionState.Charging || state == CompanionState.Ready)
            {
                totalCharge += amount;
            }
        }

        public bool ShouldCharge()
        {
            return state == CompanionState.Charging
                && _currentCharge < requiredCharge;
        }

        /// <summary>
        /// Clears only the current charge and moves to Receiving; totalCharge, moves and keys stay
        /// as they are.
        /// </summary>
        public void Reset()
        {
            _currentCharge = 0f;
            state = CompanionState.Receiving;
        }

        public Entity item { get; set; }
    }
}
