/*
 * Tracks a hard-currency transaction: the injected transaction data is attached to a call with
 * user data and the current round statistics, then the call is sent.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class TrackCurrencyTransaction : TrackBase
	{
		public class TransactionData
		{
			public string type { get; set; }
			public int amountSpent { get; set; }//消耗了多少hard
			public int amountBought { get; set; }//得到了多少hard
			public int amountBeforeBuying { get; set; }//还有多少hard
			public string item { get; set; }//买的東西的名字
		}
		
		[Inject]
		public TransactionData transactionData { get; set; }
		
		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall
			{
				id = TrackingCallId.HardCurrencyTransaction
			};
			
			trackingCall.transactionData = transactionData;
			FillUserData(trackingCall);
			// Round statistics are included here, but level data is not.
			FillRoundStats(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}
}
