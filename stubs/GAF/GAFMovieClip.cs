// Stand-in for GAF (Flash animation player for Unity): GAF.Core.GAFMovieClip, with its settings and asset.
// Nothing is drawn. A clip has a timeline of framesCount frames (frames count from 1) and plays it on the
// engine's frames: each Update moves it on by settings.targetFPS * Time.deltaTime frames (at least one),
// runs the triggers of the frames it reached, and at the last frame stops and raises on_stop_play, so
// code waiting for the end goes on. A sequence is kept by name; without the animation data it spans the
// whole timeline. With settings.playAutomatically (the default) a clip that no call has started yet plays
// from its Start. stop() raises on_stop_play; gotoAndStop() stops quietly.
using System;
using System.Collections.Generic;
using GAFInternal.Core;
using UnityEngine;

namespace GAF.Core
{
	[Serializable]
	public class GAFAnimationPlayerSettings
	{
		public uint targetFPS = 30;
		public bool playAutomatically = true;
		public int spriteLayerValue;
	}

	[Serializable]
	public class GAFAnimationAsset
	{
		public bool texturesLoaded = true;

		public void dropLoadedTexturesReferences()
		{
			texturesLoaded = false;
		}
	}

	public class GAFMovieClip : GAFBaseClip, IGAFMovieClip
	{
		struct Trigger
		{
			public Action<GAFBaseClip> callback;
			public uint frame;
		}

		// The timeline's length; the animation data would give it, so a prefab or the start sets it.
		public uint framesCount = 100;

		public GAFAnimationPlayerSettings settings = new GAFAnimationPlayerSettings();
		public GAFAnimationAsset asset = new GAFAnimationAsset();

		// Raised when playing stops: at the last frame, or by stop().
		public event Action<IGAFMovieClip> on_stop_play;

		readonly List<Trigger> mTriggers = new List<Trigger>();
		uint mFrame = 1;
		float mFrameTime;
		bool mPlaying;
		bool mStarted;
		string mSequence = "Default";

		public uint currentFrameNumber { get { return mFrame; } }

		public string currentSequence { get { return mSequence; } }

		public uint getFramesCount() { return framesCount; }

		void Start()
		{
			if (!mStarted && settings.playAutomatically) play();
		}

		public void setSequence(string sequenceName, bool playImmediately)
		{
			mSequence = sequenceName;
			mStarted = true;
			mFrame = 1;
			mFrameTime = 0f;
			if (playImmediately) play();
		}

		public void play()
		{
			mStarted = true;
			mPlaying = true;
		}

		// Stops where it is and raises on_stop_play, if it was playing.
		public void stop()
		{
			mStarted = true;
			if (!mPlaying) return;
			mPlaying = false;
			on_stop_play?.Invoke(this);
		}

		public void gotoAndPlay(uint frameNumber)
		{
			Goto(frameNumber);
			play();
		}

		// Holds the frame; it stops quietly (on_stop_play is not raised).
		public void gotoAndStop(uint frameNumber)
		{
			mStarted = true;
			Goto(frameNumber);
			mPlaying = false;
		}

		public void addTrigger(Action<GAFBaseClip> callback, uint frameNumber)
		{
			mTriggers.Add(new Trigger { callback = callback, frame = frameNumber });
		}

		public void removeTrigger(Action<GAFBaseClip> callback, uint frameNumber)
		{
			mTriggers.RemoveAll(t => t.frame == frameNumber && t.callback == callback);
		}

		void Goto(uint frameNumber)
		{
			mFrame = Math.Clamp(frameNumber, 1u, Math.Max(1u, framesCount));
			mFrameTime = 0f;
		}

		void Update()
		{
			if (!mPlaying) return;
			mFrameTime += settings.targetFPS * Time.deltaTime;
			int steps = Math.Max(1, (int)mFrameTime);
			mFrameTime = Math.Max(0f, mFrameTime - steps);
			for (int i = 0; i < steps && mPlaying; ++i)
			{
				if (mFrame >= framesCount)
				{
					stop();
					return;
				}
				++mFrame;
				RunTriggers(mFrame);
			}
		}

		void RunTriggers(uint frame)
		{
			foreach (Trigger t in mTriggers.ToArray())
				if (t.frame == frame && mTriggers.Contains(t)) t.callback(this);
		}
	}
}
