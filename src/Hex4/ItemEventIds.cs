/*
 * Two int-backed enums: item event IDs and layer IDs.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public enum ItemEventId : int
	{
		Idle,
		Hint,
		Triggered,
		Dissolve,
		Activated,
		HitpointsChanged,
		Score,
		Bounce,
		LastHurrah,
		Initial,
		Swapping,
		Spawning,
		Deactivated,
		Merge,
		/// <summary>
		/// Remove is pinned to 15, leaving 14 unused; Appear follows as 16 and Score_More_3 ends at
		/// 37. A member added after Merge would take 14.
		/// </summary>
		Remove = 15,
		Appear,
		Flying,
		Selected,
		Hit,
		Burst,
		Throw,
		Climb,
		UpdateColor,
		SetColorCount,
		ActivateColor,
		SpiralIn,
		Update,
		RowBurst,
		SwapActive,
		SwapPassive,
		Rotate,
		ElectricBolt,
		Copy,
		Score_More_1,
		Clamp,
		Score_More_2,
		Score_More_3
	}

	/// <summary>
	/// Layers are numbered 0 to 5 in declaration order.
	/// </summary>
	public enum LayerId : int
	{
		Fields,
		Items,
		Covers,
		Tutorial,
		ItemsSwap,
		ItemIcon
	}
}
