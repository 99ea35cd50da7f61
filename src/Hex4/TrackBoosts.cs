using UnityEngine;
using System;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Tracks an action in the booster dialog, with user and level context.
	/// </summary>
	public class TrackBoosts : TrackBase
	{
		public class TrackBoostData
		{
			// Action made when Booster Dialog is in display state.
			// Action made will be one of 3 ways: 
			// 1. Buy Direct and buy successful          
			// 2. Buy direct and buy unsucessful         
			// 3. Close the dialog
			public string action_made { get; set; }
			public string boost_name { get; set; }
			public int price { get; set; }
			public string currency_type { get; set; }
		}
		
		[Inject]
		public TrackBoostData trackBoostData { get; set; }
		
		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall
			{
				id = TrackingCallId.Boosts
			};

			// Set before the Fill steps; they do not touch this field.
			trackingCall.trackBoostData = trackBoostData;//track data
			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}
}
