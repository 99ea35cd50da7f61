/*
 * Moves this object along a PolyBezier each frame while running: a parameter t in 0..1 is derived
 * from game time, and the curve's local point at t is converted to world space. Running begins in
 * Start when startOnWakeUp is set, otherwise on Play.
 */
using System;
using UnityEngine;

namespace GalveTor
{
	public class PolyBezierAnimator : MonoBehaviour {
	
		public PolyBezier curveToFollow;
		
		public float speed = 1f;
		
		public float duration = 1f;
	
		public bool rotateInCurveDirection;
	
		public bool startOnWakeUp;
		public Action onStarted{ get; set; }
		
		public ClampType clampType;
		public Timing timingType;
		
		/// <summary>
		/// -1 means Once mode has not yet recorded its start time; it is never reset.
		/// </summary>
		private float _startTime = -1f;
		bool _running;
		bool _started;
		
		void Start()
		{
			if(this.startOnWakeUp)
			{
				this._running = true;
			}
		}
		
		void Update()
		{
			if (this._running && curveToFollow != null)
			{
				if(!_started && onStarted != null)
					onStarted();
				_started = true;
				
				var t = 0f;
				
				switch (this.clampType)
				{
					// PingPong and Loop use absolute Time.time, not time since starting, so motion
					// can begin mid-curve; with speed 0.5 at Time.time 3, Loop gives t = 0.5.
					case ClampType.PingPong:
						
						if(this.timingType == Timing.Speed)
							t = Mathf.PingPong(Time.time * this.speed , 1);
						else
							t = Mathf.PingPong(Time.time / this.duration , 1);
						break;
		
					case ClampType.Loop:
						
						if(this.timingType == Timing.Speed)
							t = (Time.time * this.speed ) % 1;
						else
							t = (Time.time / this.duration ) % 1;
						break;
		
					case ClampType.Once:
						
						if(this._startTime == -1f)
							this._startTime = Time.time;
						
						if(this.timingType == Timing.Speed)
							t = Mathf.Clamp((Time.time - this._startTime) * this.speed , 0, 1);
						else
							t = Mathf.Clamp((Time.time - this._startTime) / this.duration , 0, 1);
						
						break;
				}
				transform.position = curveToFollow.transform.TransformPoint( curveToFollow.GetPointAtTime(t));
				
				if (this.rotateInCurveDirection)
				{
					// Turns the object's up axis toward the curve tangent.
					transform.rotation = Quaternion.FromToRotation(Vector3.up, curveToFollow.GetTangentAtTime(t));
				}
				
				
			}
		}
		
		public void Play()
		{
			_running = true;
		}
	}
}
