namespace Alsanor.Hex4
{
    public static class TrackingFunnel
    {
        /// <summary>
        /// Funnel step numbers. The intro sends NewUser with the tap_start_button step name, so it
        /// has that step's number; the step before it is end_loading (4).
        /// </summary>
        public enum Type
        {
            NewUser = (int)TrackingFunnelId.tap_start_button
        }
    }
}
