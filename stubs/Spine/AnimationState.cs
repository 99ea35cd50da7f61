// Stand-in for Spine (skeletal animation runtime, spine-csharp): AnimationState, TrackEntry, Animation,
// Skeleton, Skin and Bone. Nothing is posed or drawn. An animation state keeps, per track, the animation
// it was told to play and the ones queued after it, and moves them on in Update(delta): a queued entry
// starts when the current one has run for its delay; Complete is raised when an entry reaches its end
// (each loop, for a looping one) and End when it is replaced, cleared, or, for a one-shot animation with
// nothing queued after it, when it has reached its end (its track is then cleared). Without skeleton
// data an animation lasts the static AnimationState.Durations[name] seconds, or DefaultDuration when its
// name is not there.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; private set; }

		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}
	}

	public class TrackEntry
	{
		internal bool completed;
		internal bool ended;

		public int TrackIndex { get; internal set; }
		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		// How long the entry before it runs before this one starts.
		public float Delay { get; internal set; }
		public float Time { get; internal set; }
		public float EndTime { get { return Animation.Duration; } }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate End;
		public event CompleteDelegate Complete;

		public float TimeScale = 1f;

		// How long an animation lasts, by name, for every skeleton (the start fills it); 1 s when absent.
		public static float DefaultDuration = 1f;
		public static readonly Dictionary<string, float> Durations = new Dictionary<string, float>();

		readonly List<TrackEntry> current = new List<TrackEntry>();
		readonly List<List<TrackEntry>> queued = new List<List<TrackEntry>>();

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < current.Count ? current[trackIndex] : null;
		}

		// Replaces what the track plays (the old entry ends) and drops what was queued on it.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Grow(trackIndex);
			queued[trackIndex].Clear();
			TrackEntry entry = NewEntry(trackIndex, animationName, loop, 0f);
			StartEntry(trackIndex, entry, 0f);
			return entry;
		}

		// Queues an animation after the last one of the track. A delay of 0 or less counts from the
		// end of that last one.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			Grow(trackIndex);
			List<TrackEntry> queue = queued[trackIndex];
			TrackEntry last = queue.Count > 0 ? queue[queue.Count - 1] : current[trackIndex];
			if (delay <= 0f) delay += last != null ? last.EndTime : 0f;
			TrackEntry entry = NewEntry(trackIndex, animationName, loop, delay);
			if (last == null) StartEntry(trackIndex, entry, 0f);
			else queue.Add(entry);
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex >= current.Count) return;
			queued[trackIndex].Clear();
			EndEntry(trackIndex);
			current[trackIndex] = null;
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < current.Count; ++i)
			{
				TrackEntry entry = current[i];
				if (entry == null) continue;
				float before = entry.Time;
				entry.Time += delta;
				RaiseComplete(entry, before);
				List<TrackEntry> queue = queued[i];
				if (current[i] == entry && queue.Count > 0 && entry.Time >= queue[0].Delay)
				{
					TrackEntry next = queue[0];
					queue.RemoveAt(0);
					StartEntry(i, next, entry.Time - next.Delay);
				}
				else if (current[i] == entry && entry.completed && !entry.Loop && queue.Count == 0)
				{
					// A one-shot animation with nothing after it has ended: its track is cleared.
					ClearTrack(i);
				}
			}
		}

		void RaiseComplete(TrackEntry entry, float before)
		{
			float duration = entry.EndTime;
			if (entry.Loop)
			{
				if (duration <= 0f) return;
				int loopsBefore = (int)(before / duration);
				int loopsNow = (int)(entry.Time / duration);
				if (loopsNow > loopsBefore && Complete != null) Complete(this, entry.TrackIndex, loopsNow);
			}
			else if (!entry.completed && entry.Time >= duration)
			{
				entry.completed = true;
				if (Complete != null) Complete(this, entry.TrackIndex, 1);
			}
		}

		TrackEntry NewEntry(int trackIndex, string animationName, bool loop, float delay)
		{
			float duration;
			if (animationName == null || !Durations.TryGetValue(animationName, out duration)) duration = DefaultDuration;
			return new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName, duration), Loop = loop, Delay = delay };
		}

		void StartEntry(int trackIndex, TrackEntry entry, float time)
		{
			EndEntry(trackIndex);
			entry.Time = time;
			current[trackIndex] = entry;
		}

		void EndEntry(int trackIndex)
		{
			TrackEntry old = current[trackIndex];
			if (old == null || old.ended) return;
			old.ended = true;
			if (End != null) End(this, trackIndex);
		}

		void Grow(int trackIndex)
		{
			while (current.Count <= trackIndex)
			{
				current.Add(null);
				queued.Add(new List<TrackEntry>());
			}
		}
	}

	public class Skin
	{
		public string name;

		public Skin(string name)
		{
			this.name = name;
		}
	}

	// Tint and skin of the skeleton; the slots are not posed, so setting them to the setup pose does nothing.
	public class Skeleton
	{
		public float R = 1f, G = 1f, B = 1f, A = 1f;
		public Skin skin;

		public void SetSkin(string skinName)
		{
			skin = new Skin(skinName);
		}

		public void SetSlotsToSetupPose()
		{
		}
	}

	public class Bone
	{
	}
}
