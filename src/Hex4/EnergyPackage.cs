namespace Alsanor.Hex4
{
    /// <summary>
    /// Energy offered for currency (pricing config).
    /// </summary>
    public class EnergyPackage
    {
        public int price { get; set; }
        public int amountGained { get; set; }
        /// <summary>Extra amount on top of amountGained.</summary>
        public int subGained { get; set; }
        public string iconId { get; set; }
    }
}
