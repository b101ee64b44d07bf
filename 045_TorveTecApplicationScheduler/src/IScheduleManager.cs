/*
 * Start and stop contract for a scheduling component, with no arguments.
 */
namespace TorveTec.Application.Scheduler
{
    public interface IScheduleManager
    {
        void Start();
        void Stop();
    }
}
