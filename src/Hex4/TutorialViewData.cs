using System.Collections.Generic;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4
{
    /// <summary>
    /// What the tutorial overlay shows for one step (built from a TutorialStep).
    /// </summary>
    public class TutorialViewData
    {
        /// <summary>Localization key of the text.</summary>
        public string text;
        /// <summary>Screen positions the helping hand moves along.</summary>
        public IList<Vector2F> helpingHand;
        public CharacterPosition position;
        public CharacterState characterState;
        public string highlightButton;
        public string highlightPanel;
        public string specialMethod;
        public int handIndex;
        public float delay;
        public bool transparent;
    }
}
