using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Asynchronous
    /// </summary>
    public class BindHeadlessServices : Command
    {
        public override void Execute()
        {
            Bind<IConfigService, HeadlessConfigService>();
            Bind<ITickService, HeadlessTickService>();
            Bind<ITrackingService, HeadlessTrackingService>();
            Bind<IUserDataService, HeadlessUserDataService>();
            Bind<ILocalizationService, HeadlessLocalizationService>();
            Bind<IFacebookService, HeadlessFacebookService>();
            Bind<Pitaya.Services.IPitayaService, Pitaya.Services.HeadlessPitayaService>();

            // Uses the same binding chain as Bind, written out in full.
            injectionBinder.Bind<IAudioService>().To<HeadlessAudioService>().ToSingleton().CrossContext();

            // The tick service is resolved only after every binding above is registered. Its
            // frameUpdateSignal is then assigned directly from the binder.
            var tickService = injectionBinder.GetInstance<ITickService>();
            tickService.frameUpdateSignal = injectionBinder.GetInstance<FrameUpdateSignal>();
        }

        /// <summary>
        /// Binds each interface to one shared instance that other contexts can see.
        /// </summary>
        private void Bind<TInterface, TService>()
        {
            injectionBinder.Bind<TInterface>().To<TService>().ToSingleton().CrossContext();
        }
    }
}
