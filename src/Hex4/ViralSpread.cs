namespace Alsanor.Hex4
{
    /// <summary>
    /// Whether the viral items are spreading in this turn, and for how many moves in a row they
    /// did not spread. StopViralSpreadingSystem clears isSpreading when a viral item is hit.
    /// </summary>
    public class ViralSpread : IViralSpread
    {
        public bool isSpreading { get; set; }

        public int movesWithoutSpread { get; set; }
    }
}
