namespace Alsanor.Hex4
{
    /// <summary>
    /// CompanionMediator compares ICompanion.inputType, a CompanionInputType, with
    /// InputTypeId.Swap; the constant here is that CompanionInputType.
    /// </summary>
    public static class InputTypeId
    {
        public const CompanionInputType Swap = CompanionInputType.Swap;
    }
}
