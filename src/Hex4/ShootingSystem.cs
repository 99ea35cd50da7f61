/*
 * Shared base for shooting items. Subclasses gather target cells with CollectIndices, which walks
 * from a start cell in one direction and then its opposite, stopping at the edge or at a blocking
 * item. They then pass those cells to Shoot. Shoot signals the boss hits, hits all layers at the
 * shooter's cell when asked, and sends a collateral hit to every collected cell.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4 { 
	public abstract class ShootingSystem : Hex4System {
		[Inject] public IBoard board { get; set; }
        
		[Inject] public HitAllLayersSignal hitAllLayers { get; set; }
		[Inject] public HitCollateralSignal hitCollateral { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IAnimationHelper animationHelper { get; set; }

		[Inject] public HitBossSignal hitBoss { get; set; }

		[Inject] public IRound round { get; set; }

		[Inject] public IPassiveSkillDataPerRound_Game passiveSkillDataPerGame { get; set; }

		protected void Shoot(int index, IList<int> affectedIndices, bool hitOriginalPosition = true) {
			passiveSkillDataPerGame.UpdateBombFlag();
			hitBoss.Dispatch(affectedIndices, affectedIndices.Count, true);
			if (hitOriginalPosition) {
				hitAllLayers.Dispatch(index, false);
			}
			for (int i = 0; i < affectedIndices.Count; ++i) {
				int selectedIndex = affectedIndices[i];
				hitCollateral.Dispatch(selectedIndex, false);
			}
		}

		protected int GetDirection(int index, int fromIndex) {
			// The arguments are swapped, so the result is the direction from fromIndex toward
			// index.
			return board.GetDirection(fromIndex, index);
		}

		protected void CollectIndices(int start, int direction, IList<int> indices, bool startItemCanBlockForwardCollection = false) {
			CollectInDirection(start, direction, indices, startItemCanBlockForwardCollection);
			// Only the forward walk can let the start item block; the backward walk always passes
			// the start cell.
			int oppositeNeighborIndex = BoardNeighbors.OPPOSITE_OF(direction);
			CollectInDirection(start, oppositeNeighborIndex, indices);
		}

		protected void CollectInDirection(int start, int direction, IList<int> indices, bool startItemCanBlock = false) {
			// A negative neighbour index ends the walk, which is how the board edge stops it.
			for (int index = start; index >= 0; index = board.GetNeighborIndex(index, direction)) {
				// The Contains check stops cells shared by several lines, such as the start cell,
				// from being added twice.
				if (!indices.Contains(index)) {
					indices.Add(index);
				}
				if (index != start || startItemCanBlock) {
					Entity affectedItem = board.GetItemAt(LayerId.Items, index);
					// The blocker is collected before the loop breaks, so it is hit but the cells
					// beyond it are not.
					if (affectedItem.HasComponent(CId.BlockShootingAndExplosions)) {
						break;
					}
				}
			}
		}
	}
}
