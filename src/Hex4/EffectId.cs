/*
 * Effect identifiers 0 to 35 with no gaps; None is 0 and the default.
 */
namespace Alsanor.Hex4 {
    public enum EffectId
    {
        None = 0,

        Bullet = 1,

        Bomb = 2,

        Hint = 3,

        Dissolve = 4,

        /// <summary>
        /// The Idle members 5 to 11 and the Triggered members 12 to 18 list the same seven effects
        /// in the same order, so each Triggered value is its Idle value plus 7; IdleBulletStar is 9
        /// and TriggeredBulletStar is 16.
        /// </summary>
        IdleBomb = 5,

        IdleBullet = 6,

        IdleRainbow = 7,

        IdleDoubleBomb = 8,

        IdleBulletStar = 9,

        IdleBulletBomb = 10,

        IdleDoubleRainbow = 11,

        TriggeredBomb = 12,

        TriggeredBullet = 13,

        TriggeredRainbow = 14,

        TriggeredDoubleBomb = 15,

        TriggeredBulletStar = 16,

        TriggeredBulletBomb = 17,

        TriggeredDoubleRainbow = 18,
        
        DoubleBomb = 19,

        Rainbow = 20,

        DoubleRainbow = 21,

        Score = 22,

        CageRemove = 23,

        GemMerge = 24,

        RainbowRay = 25,

        SupergemMerge = 26,

        BoostTileClear = 27,

        FlyingItem = 28,

        SelectedItem = 29,

        DeselectedItem = 30,

        BossHit = 31,

        BossHitExplosion = 32,

        BlackHole = 33,

        CannonShooting = 34,

        Score_More = 35
    }
}
