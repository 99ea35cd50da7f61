using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Tells the app when it goes into the background and when it comes back. While mode is
	/// Native a native screen (the store's purchase sheet, a sign-in dialog) has the device, and
	/// the pause it causes is not a trip to the background: state still follows the engine, but
	/// no signal goes out; the service that opened the native screen decides (PaymentService).
	/// </summary>
	public class LifeCycleService : MonoBehaviour, ILifeCycleService
	{
		public enum Mode
		{
			Unity,
			Native
		}

		public enum State
		{
			Foreground,
			Background
		}

		public AwakeFromBackgroundSignal awakeFromBackgroundSignal { get; set; }
		public GoToBackgroundSignal goToBackgroundSignal { get; set; }

		public State state { get; private set; }
		public Mode mode { get; set; }

		private void Awake()
		{
			state = State.Foreground;
			mode = Mode.Unity;
		}

		private void OnApplicationPause(bool paused)
		{
			State newState = paused ? State.Background : State.Foreground;
			if (newState == state)
				return;
			state = newState;
			Log.Info("LIFE CYCLE : " + state + " (" + mode + ")");

			if (mode == Mode.Native)
				return;

			if (state == State.Background)
			{
				if (goToBackgroundSignal != null)
					goToBackgroundSignal.Dispatch();
			}
			else if (awakeFromBackgroundSignal != null)
			{
				awakeFromBackgroundSignal.Dispatch();
			}
		}
	}
}
