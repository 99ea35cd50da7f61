namespace Alsanor.Hex4
{
    /// <summary>
    /// Funnel step numbers that InitApp sends through TrackFunnelSignal (int, string) together
    /// with the TrackingFunnelId name of the step, so each is the number of that step: Action goes
    /// with start_loading_ui and Complete with end_loading. TrackingService drops a step lower than
    /// the last one sent, and Awake sends start_loading (2) first.
    /// </summary>
    public class TrackingFuelType
    {
        public const int Action = (int)TrackingFunnelId.start_loading_ui;
        public const int Complete = (int)TrackingFunnelId.end_loading;
    }
}
