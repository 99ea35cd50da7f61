/*
 * Sound identifiers with explicit values from -1 to 79, the type that IAudioService.Play takes.
 * Every value is written out, so moving a member keeps its number, but a new member needs a number
 * that no other member uses.
 */
namespace Alsanor.Hex4 {
    public enum AudioId {
        /// <summary>
        /// Default is -1, so default(AudioId), the value of an unset field, is Title (0), not
        /// Default.
        /// </summary>
        Default = -1,
        Title = 0,
        Background = 1,
        Ambient = 2,

        Swap = 3,
        Match = 4,
        /// <summary>
        /// Cascade1 to Cascade5 are consecutive (5 to 9), so Cascade1 + (n - 1) reaches CascadeN; n
        /// = 3 gives 7, which is Cascade3.
        /// </summary>
        Cascade1 = 5,
        Cascade2 = 6,
        Cascade3 = 7,
        Cascade4 = 8,
        Cascade5 = 9,

        CreateBullet = 10,
        CreateBomb = 11,
        CreateRainbow = 12,
        MergeSupergems = 13,

        Bullet = 14,
        Bomb = 15,
        Rainbow = 16,

        Bulletstar = 17,
        Bulletbomb = 18,
        Doublebomb = 19,
        Rainbomb = 20,
        Rainbullet = 21,
        DoubleRainbow = 22,

        RemoveCage = 23,
        RemoveBackground = 24,
        RemoveFishCan = 25,
        RemoveCheese = 26,
        GrowCheese = 27,
        CollectFish = 28,

        CompanionCharged = 29,
        UseCompanion = 30,

        ShowGoalBar = 31,
        ShowLevelCompletedBar = 32,
        LevelWon = 33,
        LevelLost = 34,

        NeutralButton = 35,
        PositiveButton = 36,
        MenuAppearance = 37,

        LastHurrahSpawn = 38,
        /// <summary>
        /// No member has the value 39, so casting 39 to AudioId gives a value with no name.
        /// </summary>
        LastHurrah = 40,
        Trickling = 41,

        /// <summary>
        /// VictoryStar1 to VictoryStar3 (42 to 44) and BossHit1 to BossHit3 (49 to 51) are
        /// consecutive in the same way.
        /// </summary>
        VictoryStar1 = 42,
        VictoryStar2 = 43,
        VictoryStar3 = 44,
        
        IntroScreenLaunchCat = 45,

        BoostSlappyHand = 46,
        BoostKittyRockets = 47,
        BoostSwapItems = 48,

        BossHit1 = 49,
        BossHit2 = 50,
        BossHit3 = 51,
        BossDestroyed = 52,

        /////MailBox///////
        MailBoxOpen = 53,
        MailRecive = 54,

        /////Mission///////
        MissionOpen = 55,
        MissionAwardGet = 56,

        ////////GachaPage//////////
        GachaStart = 57,
        GachaOpen = 58,
        GachaResult = 59,

        //////AvatarPage/////////
        AvatarUnlock = 60,
        MiniStageUnclock = 61,
        MinikkoGet = 62,
        LuckyBonus = 63,
        ObstacleClear = 64,
        EnergyFull = 65,

        ///////MapPage///////////
        MoveNextStage = 66,
        MapStarGet = 67,
        StageUnlock = 68,
        MapSlide = 69,
        RemoveCloud = 70,
        NeutralButtonReal = 71,
        Congrations = 72,
        GachaGageUp = 73,
        GachaLevelUp = 74,
        GachaStar = 75,
        Pity = 76,
        Fireworks = 77,
        BombActivation = 78,
        BombSpawned = 79,
    }
}
