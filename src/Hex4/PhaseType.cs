/*
 * Names 30 phases, numbered implicitly from 0 to 29 in listed order, with None at 0 as the default
 * for an unset field.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public enum PhaseType
    {
        None,
        ActivatingCompanion,
        ActivatingBoost,
        AdjustRefilledColors,
        RenderResultingBoard,
        RenderInitialBoard,
        RenderDissolving,
        RenderRefilling,
        HandleItems,
        Pausing,
        Quitting,
        Ready,
        ReceivingInput,
        RenderSnappingIn,
        RenderSnappingBack,
        Merging,
        CleaningUp,
        Winning,
        Losing,
        ResolvingDamage,
        Scoring,
        LastHurrahRenderItemPlacing,
        LastHurrahHandleItems,
        LastHurrahRenderFireworks,
        LastHurrahScoring,
        LastHurrahCleanUp,
        RenderBoostAnimation,
        BossAction,
        RenderMagneto,
        /// <summary>
        /// A trailing comma after the last member is legal C#. A member appended after
        /// TurnEndActions would take the value 30, while one inserted earlier shifts every later
        /// value by one.
        /// </summary>
        TurnEndActions,
    }
}
