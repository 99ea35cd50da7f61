using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Game life cycle service simplifies transition from foreground to background and vice versa
	/// </summary>
	public interface ILifeCycleService
	{
		/// <summary>
		/// Signals raised when the app returns from or goes into the background.
		/// </summary>
		AwakeFromBackgroundSignal awakeFromBackgroundSignal { get; set; }
		GoToBackgroundSignal goToBackgroundSignal { get; set; }
		/// <summary>
		/// Read-only state; only the service changes it.
		/// </summary>
		LifeCycleService.State state { get; }
		/// <summary>
		/// Mode can be set from outside, unlike state.
		/// </summary>
		LifeCycleService.Mode mode { get; set; }
	}
}
