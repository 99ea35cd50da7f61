namespace Alsanor.Hex4
{
    /// <summary>
    /// Coins offered for currency (pricing config).
    /// </summary>
    public class CoinPackage
    {
        public int price { get; set; }
        public int amountGained { get; set; }
        /// <summary>Extra amount on top of amountGained.</summary>
        public int subGained { get; set; }
    }
}
