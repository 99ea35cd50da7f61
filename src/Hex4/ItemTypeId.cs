namespace Alsanor.Hex4
{
    /// <summary>
    /// The kind of a board entity (ItemType.id). No config, save or cast fixes these numbers: the
    /// level config and the editor name item types by the board codes of ItemFactory, not by this
    /// enum. None is first so that an unset ItemType reads as None.
    /// </summary>
    public enum ItemTypeId
    {
        None,
        Empty,

        // Gems
        Normal,
        Question,
        Special,

        // Specials made from combos
        Bullet,
        Bomb,
        Rainbow,
        BulletBomb,
        BulletStar,
        DoubleBomb,
        DoubleRainbow,
        RainBomb,
        RainBullet,

        // Obstacles and objective items
        Blocking,
        Stone,
        Window,
        Layered,
        Ican,
        Dirt,
        Viral,
        ViralFactory,
        Climber,
        Cannon,
        CannonGem,
        Wheel,
        BlackHole,
        Snake,
        Drop1,
        Drop2,
        Drop3,

        // Boss
        Boss,
        BossHit,

        // Covers
        Caged,
        Magnet,
        PortalEntrance,
        PortalExit,
        SpawnClimberField,

        // Fields
        BackgroundField,
        Creator,
        Spawning,
        EnterField,

        // Tutorial layer
        TutorialBlocker,
        TutorialCover
    }
}
