/*
 * Holds string tags for currency transaction tracking, plus one compile-time integer limit.
 */
namespace Alsanor.Hex4
{
	public static class TrackingConstants
	{
		public const int TRACKING_FUNNEL_LEVEL_MAX = 36;

		public const string CURRENCY_TRANSACTION_ITEM_EXTRA_MOVES   = "extra_moves";
		public const string CURRENCY_TRANSACTION_ITEM_LIVES	 		= "lives";
		public const string CURRENCY_TRANSACTION_ITEM_CLIMBER_CONTINUE = "climber_continue";

		/// <summary>
		/// Type and item constants share values: both lives constants are "lives", both energy
		/// constants are "energy", and both coin constants are "coin". A bare string cannot reveal
		/// which constant produced it.
		/// </summary>
		public const string CURRENCY_TRANSACTION_TYPE_LIVES	   		= "lives";
		public const string CURRENCY_TRANSACTION_TYPE_IG_BOOST	    = "ig_boost";
		public const string CURRENCY_TRANSACTION_TYPE_POST_BOOST    = "post_boost";
		public const string CURRENCY_TRANSACTION_TYPE_ENERGY	    = "energy";
		public const string CURRENCY_TRANSACTION_ITEM_ENERGY	    = "energy";

		public const string CURRENCY_TRANSACTION_TYPE_COIN 		    = "coin";
		public const string CURRENCY_TRANSACTION_ITEM_COIN 		    = "coin";
	}
}
