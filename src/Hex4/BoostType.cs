namespace Alsanor.Hex4
{
    /// <summary>
    /// A boost. Skills are cast to it ((BoostType)skill.skill_type) and mail rewards above 100
    /// too, and MailMediator looks the skill up by (int)type, so the skillconfig decides which
    /// numbers the boosts have; the configs are not part of the sources, so the numbers here are
    /// only the order below. BoostPurchaseMediator treats the values as starting at 1 (icon index
    /// type - 1), so None is 0 and the three basic boosts (tracked in this order by
    /// TrackingService) come next. The post game packages of the boosts config name boosts by
    /// these names.
    /// </summary>
    public enum BoostType
    {
        None,
        TileClear,
        Hailstorm,
        ItemSwap,

        // Boosts that use a companion skill on the board.
        ChangeAllColor,
        ColorChanger,
        ColorCollect,
        ColorLimiter,
        InstaBomb,
        S_ActivateForceBomb,
        S_ActivateForceRowBullet
    }
}
