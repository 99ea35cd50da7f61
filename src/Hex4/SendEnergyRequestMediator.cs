
/*
 * Binds the send-energy-request view to the screen system: wiring and teardown pair the onCancel
 * subscription, refreshing plays the menu sound, and cancelling plays a button sound and
 * dispatches "!Cancel" to managedViewEvent.
 */
using Pitaya;
using Pitaya.Services;

namespace Alsanor.Hex4
{
    public class SendEnergyRequestMediator : ManagedMediator<ISendEnergyRequestView>
    {
        [Inject]
        public IUser user { get; set; }
        protected override void WireUp()
        {
            view.onCancel += OnCancel;
        }

        protected override void TearDown()
        {
            view.onCancel -= OnCancel;
        }

        public override void RefreshView()
        {

			audioService.Play(AudioId.MenuAppearance);

         }

        void OnCancel()
        {
            audioService.Play(AudioId.NeutralButton);
            managedViewEvent.Dispatch("!Cancel");
        }
    }
}
