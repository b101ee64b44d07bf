/*
 * Track states numbered from 1, so the default zero names no state.
 */
namespace Renrotec.JukeboxManagement
{
    public enum TrackStatus
    {
        Played = 1 ,
        Queued = 2  ,
        Current = 3  ,
        Skipped = 4
    }
}
