/*
 * Lists six command data kinds numbered 0 to 5, with AddCurrency first at 0.
 */
namespace Alsanor.Hex4
{
    public enum SbsCommandDataType
    {
        AddCurrency,
        SetCurrency,
        AddLives,
        SetLives,
        SetCompanionChargeMultiplier,
        UnlockLevel
    }
}
