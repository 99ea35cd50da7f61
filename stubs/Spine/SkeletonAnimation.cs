// Stand-in for Spine's Unity runtime (spine-unity): Spine.Unity.SkeletonAnimation, the component that
// plays a skeleton's animations. Each Update moves its AnimationState on by Time.deltaTime * timeScale,
// so the state's Complete and End events come on the engine's frames.
using Spine;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		AnimationState mState;
		Skeleton mSkeleton;

		// Whether AnimationName loops.
		public bool loop;
		public float timeScale = 1f;

		public AnimationState state
		{
			get
			{
				if (mState == null) mState = new AnimationState();
				return mState;
			}
		}

		public Skeleton skeleton
		{
			get
			{
				if (mSkeleton == null) mSkeleton = new Skeleton();
				return mSkeleton;
			}
		}

		// The animation on track 0. Setting a new name plays it (looping as loop says); an empty one
		// clears the track. A copy of the object starts the name it was given when it is enabled.
		[SerializeField] string _animationName;

		public string AnimationName
		{
			get
			{
				TrackEntry entry = state.GetCurrent(0);
				return entry != null ? entry.Animation.Name : null;
			}
			set
			{
				_animationName = value;
				if (value == AnimationName) return;
				if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
				else state.SetAnimation(0, value, loop);
			}
		}

		// Enabled with an empty track (first, or again after a one-shot animation ended), it starts
		// the name it was given.
		void OnEnable()
		{
			if (state.GetCurrent(0) == null && !string.IsNullOrEmpty(_animationName))
				state.SetAnimation(0, _animationName, loop);
		}

		void Update()
		{
			state.Update(Time.deltaTime * timeScale);
		}
	}
}
