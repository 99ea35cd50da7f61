using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Tracks a gacha event of the type given in the data. User and level context are added.
	/// </summary>
	public class TrackGacha : TrackBase
	{
		public class TrackGachaData
		{
			// gacha event type
			// 1. Gacha present: step on the hourglass, collect pieces of the avatar
			// 2. Gacha avatar: Get new avatar from gacha
			// 3. Gacha upgrade: Upgrade Avatar
			public string gachaType { get; set; }
			// Price (if it up gacha present, data should be input 200*2^n, n=time of purchase).
			public int price { get; set; }
			// Items in avatar set
			public int itemNum { get; set; }
			// item's name
			public string itemName { get; set; }
			// gacha present event--> total number of pieces gathered; gacha avatar/up-> percentage upgraded
			public int gatchProgess { get; set; }
			// for gacha present event-> the name of the theme
			// for gacha avatar and up-> related avatar name
			public string themeName { get; set; }
			// item type
			// 1. body
			// 2. head
			// 3. hand
			// 4. leg
			public int itemType { get; set; }
			// item where the user will obtain
			// 1. 普通do和gacha
			// 2. etc_mission
			// 3. special_mission
			// 4. etc_event
			public string wSource { get; set; }
			/// <summary>
			/// Sent as given; this command does not check it.
			/// </summary>
			public int rareStatus { get; set; }
			public int gachaTicketNum { get; set; }
		}
		
		[Inject]
		public TrackGachaData trackGachaData { get; set; }
		
		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall
			{
				id = TrackingCallId.Gacha
			};

			// Set before the Fill steps; they do not touch this field.
			trackingCall.trackGachaData = trackGachaData;//track data
			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}
}
