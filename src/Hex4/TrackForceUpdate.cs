/*
 * Sends a Force_Update tracking call. The injected channel, version and mini version data are
 * attached, user and level data are filled in, and the call goes to trackingService.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class TrackForceUpdate : TrackBase
	{
		public class TrackForceUpdateData
		{
			public string channel_id;
			public string version;
			public string mini_version;
		}
		
		[Inject]
		public TrackForceUpdateData trackForceUpdateData { get; set; }
		
		
		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall
			{
				id = TrackingCallId.Force_Update
			};
			trackingCall.trackForceUpdateData = trackForceUpdateData;
			
			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}	
}
