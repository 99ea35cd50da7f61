/*
 * Read-only access to per-screen state objects, each typed as a nested type of UIState, covering
 * world map, avatar, gacha, identity conflict, defeat, unlock and victory.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IUIState
	{
		UIState.WorldMap worldMap { get; }
		UIState.AvatarState avatarState { get; }
		UIState.GachaState gachaState { get; }
		UIState.IdentityConflictState identityConflictState { get; }	
		UIState.DefeatView defeatViewState { get; }
		UIState.UnlockLevel unlockLevel{ get; }
		UIState.VictoryView victoryView{ get; }
	}
}
