namespace Alsanor.Hex4
{
    /// <summary>
    /// GameContextMediator compares ILevel.companionType, a CompanionTypeId, with
    /// CompanionType.None; the constant here is that CompanionTypeId.
    /// </summary>
    public static class CompanionType
    {
        public const CompanionTypeId None = CompanionTypeId.None;
    }
}
