/*
 * Runs an injected callback once, after a given number of seconds has passed, counting time from
 * frame-update signals while the command keeps itself alive.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System;

namespace Alsanor.Hex4
{
	public class DelayedExecution : Command
	{
		[Inject]
		public float delay { get; set; }
		
		[Inject]
		public Action callback { get; set; }
		
		[Inject]
		public FrameUpdateSignal frameUpdate { get; set; }

		private float _secondsPassed;
		
		public override void Execute()
		{
			frameUpdate.AddListener(OnUpdate);
			Retain();
		}

		protected void OnUpdate(float deltaTime)
		{
			_secondsPassed += deltaTime;

			// The check is strictly greater, so a delay of 0 fires on the first update with a
			// positive deltaTime.
			if(_secondsPassed > delay)
			{
				frameUpdate.RemoveListener(OnUpdate);

				callback.Invoke();
				Release();
			}
		}
	}
}
