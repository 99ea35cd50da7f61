/*
 * Fixes the funnel step ids at 2 through 6; 0 names no member.
 */
namespace Alsanor.Hex4
{
    public enum TrackingFunnelId
    {
        start_loading = 2,
        start_loading_ui = 3,
        end_loading = 4,
        tap_start_button = 5,
        skip_opening_movie = 6
    }
}
