namespace Alsanor.Hex4
{
    /// <summary>
    /// Currency sold in the store (pricing config). The realPrice fields are filled from the
    /// store's product info when the shop opens.
    /// </summary>
    public class CurrencyPackage
    {
        public string productIdentifier { get; set; }
        public int amountGained { get; set; }
        /// <summary>Extra amount on top of amountGained.</summary>
        public int subGained { get; set; }
        /// <summary>Offered only for the first purchase.</summary>
        public bool onlyFirst { get; set; }
        /// <summary>Fraction, 0.3 for 30% off.</summary>
        public float discountRate { get; set; }
        public string iconId { get; set; }

        public string realPricePrefix { get; set; }
        public float realPriceAmount { get; set; }
        public string realPriceText { get; set; }
    }
}
