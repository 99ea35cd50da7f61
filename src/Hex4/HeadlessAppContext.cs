/*
 * Builds the app context for headless runs. Its async init signal carries a chain of commands: the
 * app binding commands first, then BindHeadlessServices, then StartHeadlessApp. The sync init
 * signal is bound with no commands.
 */
using strange.extensions.context.api;

namespace Alsanor.Hex4
{
    public class HeadlessAppContext : Hex4Context, IHeadlessHex4Context
    {
        public HeadlessAppContext(IContextView view) : base(view)
        {
        }

        protected override void BindAsyncInitCommands()
        {
            // BindHeadlessServices is chained before StartHeadlessApp, which injects services and
            // signals bound earlier in the chain.
            BindAsyncInitContextSignal().To<BindCrossContextSignalsFromApp>().
                To<BindAppSignals>().
                To<BindAppModels>().
                To<BindAppCommands>().
                To<BindAppMediators>().
                To<BindHeadlessServices>().
                To<StartHeadlessApp>();
        }

        protected override void BindSyncInitCommands()
        {
            BindSyncInitContextSignal();
        }
        
        /// <summary>
        /// Exposes the base context's commandBinder through the interface explicitly.
        /// </summary>
        strange.extensions.command.api.ICommandBinder IHeadlessHex4Context.commandBinder
        {
            get
            {
                return commandBinder;
            }
        }
    }
}
