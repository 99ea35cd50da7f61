/*
 * Sends a Puzzle tracking call. The injected data, holding only picId, is attached, user and level
 * data are filled in, and the call goes to trackingService.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class TrackPuzzle : TrackBase
	{
		public class TrackPuzzleData
		{
			public int picId { get; set; }
		}
		
		[Inject]
		public TrackPuzzleData trackPuzzleData { get; set; }
		
		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall
			{
				id = TrackingCallId.Puzzle
			};
			
			trackingCall.trackPuzzleData = trackPuzzleData;//track data
			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}
}
