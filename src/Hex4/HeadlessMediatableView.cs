using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// A mediatable view with nothing to show, for the headless app. It may sit on a GameObject
	/// (the host adds HeadlessAppView and the engine runs its Awake) or be made with new (e.g.
	/// HeadlessAppView.backgroundView). Mediate passes sub views to the context that mediated this
	/// view, as MediatableView does; Remove only raises cleanUp, so its mediators are removed and
	/// nothing is destroyed.
	/// </summary>
	public class HeadlessMediatableView : MediatableView
	{
		public override void Remove()
		{
			RaiseCleanUp();
		}

		/// <summary>
		/// Only Remove raises cleanUp here: a destroyed headless view keeps its mediators.
		/// </summary>
		protected override void OnDestroy()
		{
		}
	}
}
