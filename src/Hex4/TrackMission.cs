/*
 * Sends a Mission tracking call with the injected mission data attached, plus user and level data.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class TrackMission : TrackBase
	{
		public class TrackMissionData
		{
			public int mission_id;
			public int days;//number of days this user has played
			public string action_made;
			public int lvl;//the number of level
			public int mission_type; 
		}
		
		[Inject]
		public TrackMissionData trackMissionData { get; set; }

		
		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall
			{
				id = TrackingCallId.Mission
			};
			// The mission data is attached before the fill helpers run; those helpers set other
			// fields and leave it unchanged.
			trackingCall.trackMissionData = trackMissionData;//track data
			
			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}
}
