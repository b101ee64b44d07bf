/*
 * Contract flagging whether a record is still on the clock.
 */
namespace Renrotec.Reports.Classes.Labor
{
    public interface IStillOnClock
    {
        bool StillOnClock { get; set; }
    }
}
