/*
 * Logs and tracks one funnel step, identified by the injected id and name. Only user data is
 * added; no level or round data.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class TrackFunnel : TrackBase
	{
		[Inject]
		public int id { get; set; }
		
		[Inject]
		public string name { get; set; }
		
		public override void Execute()
		{
			Log.Info ("TRACK FUNNEL : " + id + " / " + name);
			
			TrackingCall trackingCall = new TrackingCall {
				id = TrackingCallId.Funnel
			};
			
			trackingCall.funnelId = id;
			trackingCall.funnelName = name;

			FillUserData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}	
}
