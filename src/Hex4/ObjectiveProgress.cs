using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Progress of one objective of a round: collected of target, with the text to show and the
    /// ids of what is collected (objectives): "score" for a score objective (added by the
    /// callers), the ItemTypeId name for an item objective, the colour sprite ids for a colour
    /// objective.
    /// </summary>
    public class ObjectiveProgress
    {
        public int collected;
        public int target;
        public string displayText;
        public List<string> objectives = new List<string>();

        /// <summary>Item type of an item objective, None otherwise.</summary>
        public ItemTypeId typeId = ItemTypeId.None;
        /// <summary>Colours of a colour objective, empty otherwise.</summary>
        public List<ColorId> colors = new List<ColorId>();

        /// <summary>
        /// A score objective.
        /// </summary>
        public ObjectiveProgress(int collected, int target)
        {
            this.collected = collected;
            this.target = target;
            displayText = target.ToString();
        }

        /// <summary>
        /// An item objective.
        /// </summary>
        public ObjectiveProgress(int collected, int target, ItemTypeId typeId) : this(collected, target)
        {
            this.typeId = typeId;
            objectives.Add(typeId.ToString());
        }

        /// <summary>
        /// A colour objective: gems of any of these colours count.
        /// </summary>
        public ObjectiveProgress(int collected, int target, IList<ColorId> colors, IColors colorInfo) : this(collected, target)
        {
            foreach (ColorId color in colors)
            {
                this.colors.Add(color);
                objectives.Add(colorInfo.GetSpriteId(color));
            }
        }
    }
}
