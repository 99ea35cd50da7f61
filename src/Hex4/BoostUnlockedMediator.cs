/*
 * Mediates the boost-unlocked view: it subscribes to the view's continue event in WireUp and
 * unsubscribes in TearDown.
 */
namespace Alsanor.Hex4
{
	public class BoostUnlockedMediator : ManagedMediator<IBoostUnlockedView>
	{
		[Inject]
		public ILevelList levels
		{
			get;
			set;
		}

		protected override void WireUp()
		{
			view.onContinue += OnContinue;
		}

		protected override void TearDown()
		{
			view.onContinue -= OnContinue;
		}

		protected override void OnShow()
		{
			base.OnShow();
		}

		private void OnContinue()
		{
		}
	}
}
