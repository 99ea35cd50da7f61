namespace Alsanor.Hex4
{
    /// <summary>
    /// The companion skill of a level (ILevel.companionType) and the skill that a companion command
    /// reports (ActivateCompanion.skillType). None means the level has no companion. The classic
    /// companions follow the order of their UI_COMPANION_ACTIVATE_* keys in LocalizationKey; the
    /// S_ skills follow. No config or save found here fixes the numbers; the level editor lists
    /// the names in this order.
    /// </summary>
    public enum CompanionTypeId
    {
        None,

        ColorChanger,
        ColorCollect,
        InstaBomb,
        BombClassic,
        StarDroid,
        Magneto,
        ColumnBurster,
        RowBurster,
        Snake,
        ColorLimiter,
        Matcho,

        // Skills of the avatars ("S_" for skill). The misspelt names are the ones the commands use.
        S_ActivateBomb,
        S_ActivateLine,
        S_ActivateCrossLine,
        S_ActovateDoubleBomb,
        S_ActivateForceBomb,
        S_ActivateForceRowBullet,
        S_ActivateCannon_R,
        S_ActivateRocket,
        S_BombBoss,
        S_ReplaceBomb,
        S_ReplaceBomb_R3_S3,
        S_ReplaceLine,
        S_ReplaceLine_RS,
        S_ReplaceLine_S3,
        S_ReplaceCrossLine,
        S_ReplaceDoubleBomb,
        S_ReplaceRainBomb,
        S_ReplaceRainBomb_R,
        S_ReplaceTriLine,
        S_ReplaceStarDroid,
        S_ReplaceCliber
    }
}
