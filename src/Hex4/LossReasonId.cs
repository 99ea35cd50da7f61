/*
 * Lists loss reasons in order; None, at 0, is the default.
 */
namespace Alsanor.Hex4
{
    public enum LossReasonId
    {
        None,
        OutOfMoves,
        ClimberReachedTop,
        NoMovePossible
    }
}
