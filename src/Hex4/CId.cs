/*
 * Gives each entity component kind a small integer id. Static initializers run in the order
 * written, so each post-increment of count hands out the next number: None gets 0, and every later
 * field gets one more than the field above it. The ids are static readonly ints, not constants, so
 * they are fixed once the class initializes but cannot be used as switch case labels or attribute
 * arguments. Entities are tested against them with calls such as
 * HasComponent(CId.AlwaysSwappable).
 */
namespace Alsanor.Hex4 {
    public static class CId {
        /// <summary>
        /// Public and writable. It starts at 0 and reaches 125 after the initializer, one more than
        /// the largest id. A read from another class first runs the whole static initializer, so it
        /// sees the finished total unless count has been reassigned.
        /// </summary>
        public static int count = 0;
        /// <summary>
        /// Zero is also the default value of an int, so an id field that was never set compares
        /// equal to None.
        /// </summary>
        public static readonly int None = count++;
        /// <summary>
        /// Activated is 1 and Activatable is 2; each id equals its position in this list, counting
        /// None as 0.
        /// </summary>
        public static readonly int Activated = count++;
        public static readonly int Activatable = count++;
        /// <summary>
        /// ActivateOnceOnHit is 3 and ToActivateOnceOnHit is 4, so paired names still get separate
        /// ids.
        /// </summary>
        public static readonly int ActivateOnceOnHit = count++;
        public static readonly int ToActivateOnceOnHit = count++;
        public static readonly int AddItemView = count++;
        public static readonly int AlternativeHailstormTarget = count++;
        /// <summary>
        /// Value 7. CheckCreatePossibleMoves.HasSpecial treats an Items-layer entity that carries
        /// this component as a special.
        /// </summary>
        public static readonly int AlwaysSwappable = count++;
        public static readonly int AutoMerging = count++;
        public static readonly int Blocking = count++;
        /// <summary>
        /// Spawning (10) sits between Blocking and BoardItemLayer, so the list is not alphabetical
        /// and values follow only the written order.
        /// </summary>
        public static readonly int Spawning = count++;
        public static readonly int BoardItemLayer = count++;
        public static readonly int BoardPosition = count++;
        public static readonly int BombShooting = count++;
        public static readonly int Boss = count++;
        public static readonly int BossDamage = count++;
        public static readonly int BossPivot = count++;
        public static readonly int Bounce = count++;
        public static readonly int BlockShootingAndExplosions = count++;
        public static readonly int BulletBombing = count++;
        public static readonly int BulletShooting = count++;
        public static readonly int CannonShooting = count++;
        public static readonly int Climbable = count++;
        public static readonly int Climbing = count++;
        public static readonly int ClimberLoseCondition = count++;
        public static readonly int ClimberSpawning = count++;
        public static readonly int HelpClimber = count++;
        public static readonly int Charging = count++;
        public static readonly int Charge = count++;
        public static readonly int CollateralDelay = count++;
        public static readonly int CollectDamage = count++;
        public static readonly int ColorExploding = count++;
        public static readonly int ColorShooting = count++;
        public static readonly int ColorSolving = count++;
        public static readonly int ColorSweeping = count++;
        public static readonly int Connection = count++;
        public static readonly int CreatingSuperGem = count++;
        public static readonly int Creator = count++;
        public static readonly int Damage = count++;
        public static readonly int DeadBoss = count++;
        public static readonly int DelayedAddItemView = count++;
        public static readonly int DelayedMerging = count++;
        public static readonly int DelayFinishingPhase = count++;
        public static readonly int DelayDestroy = count++;
        public static readonly int DestroyStopping = count++;
        public static readonly int DissolveAfterActivation = count++;
        public static readonly int Dissolvable = count++;
        public static readonly int Droppable = count++;
        public static readonly int Eatable = count++;
        /// <summary>
        /// Empty is 49 and is not None (0); it is a real component id, not the absence of one.
        /// </summary>
        public static readonly int Empty = count++;
        public static readonly int Enter = count++;
        public static readonly int Exit = count++;
        public static readonly int Exploding = count++;
        public static readonly int Factory = count++;
        public static readonly int Hitpoints = count++;
        public static readonly int HitStopping = count++;
        public static readonly int HittableBoss = count++;
        public static readonly int HittableByNeighbor = count++;
        public static readonly int Infectable = count++;
        public static readonly int InputBlocking = count++;
        public static readonly int Invisible = count++;
        public static readonly int ItemColor = count++;
        public static readonly int ItemEventsBaseDelay = count++;
        public static readonly int ScoreColor = count++;
        public static readonly int ItemType = count++;
        public static readonly int ItemEvents = count++;
        public static readonly int LayerScoring = count++;
        public static readonly int Magnet = count++;
        public static readonly int Magnetic = count++;
        public static readonly int MatchBlocking = count++;
        public static readonly int Movable = count++;
        public static readonly int MovePath = count++;
        public static readonly int Moving = count++;
        public static readonly int MovingQueue = count++;
        public static readonly int NeighborHitting = count++;
        public static readonly int Opacity = count++;
        public static readonly int PlaySound = count++;
        public static readonly int PlaySoundAtLayerHit = count++;
        public static readonly int PlaySoundAtDroppableExit = count++;
        public static readonly int PortalEntrance = count++;
        public static readonly int PortalExit = count++;
        public static readonly int PreventBossTargeting = count++;
        public static readonly int PreventRainSpawning = count++;
        public static readonly int PreventScoring = count++;
        public static readonly int PreventSuperGemCreation = count++;
        public static readonly int Recycle = count++;
        public static readonly int Refilled = count++;
        public static readonly int RelayDamage = count++;
        public static readonly int RegisterObjective = count++;
        public static readonly int Serialization = count++;
        public static readonly int ScreenPosition = count++;
        public static readonly int ScoringValue = count++;
        public static readonly int Slipping = count++;
        public static readonly int Slippery = count++;
        public static readonly int SpawnItem = count++;
        public static readonly int StarShooting = count++;
        public static readonly int StopScrolling = count++;
        public static readonly int SwapBlocking = count++;
        public static readonly int Swappable = count++;
        public static readonly int TargetableByBoss = count++;
        public static readonly int ToBeRemoved = count++;
        public static readonly int ToBeScored = count++;
        public static readonly int Triggered = count++;
        public static readonly int TriggerWhenHit = count++;
        public static readonly int TutorialColor = count++;
        public static readonly int UntargetableByCompanion = count++;
        public static readonly int UpdateLayer = count++;
        public static readonly int UpdateOpacity = count++;
        public static readonly int UpdateScreenPosition = count++;
        public static readonly int UpdateViewColor = count++;
        public static readonly int ViewComponent = count++;
        public static readonly int Viral = count++;
        public static readonly int Window = count++;
        public static readonly int Wheel = count++;
        /// <summary>
        /// CrossShooting is 114. Adding an id at the end of the list keeps every existing value,
        /// while inserting or moving one higher up renumbers every id below it by one.
        /// </summary>
        public static readonly int CrossShooting = count++;
        public static readonly int DelayMovesShooting = count++;
        public static readonly int Glue = count++;
        /// <summary>
        /// Rotating is 117 and ToRotate is 118.
        /// </summary>
        public static readonly int Rotating = count++;
        public static readonly int ToRotate = count++;
        public static readonly int ReloadingBeforeHandleItem = count++;
        public static readonly int ReloadingAfterSwap = count++;
        public static readonly int Score_Scale = count++;
        public static readonly int CanExploding = count++;
        public static readonly int Score_More = count++;
        /// <summary>
        /// Companion_Skill_Add is 124, the largest id, which leaves count at 125.
        /// </summary>
        public static readonly int Companion_Skill_Add = count++;
    }
}
