/*
 * Places an entity on a board layer by cell index; ToString prints both values under a
 * GridPosition label.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class BoardPosition : Hex4Component
    {
		public BoardPosition() : base() {}

        public LayerId layerId { get; set; }
        public int index { get; set; }

        public override string ToString()
        {
            return string.Format("[GridPosition: layerId={0}, index={1}]", this.layerId, this.index);
        }
    }
}
