/*
 * ObserveErrors attaches a fault-only continuation that reads the task's Exception, which marks it
 * observed so the runtime does not report it as unobserved; the original task, not the
 * continuation, is returned, so callers still see the fault.
 */
namespace System.Threading.Tasks
{
    using System;

    public static class TaskExtensions
    {
        private static Action<Threading.Tasks.Task> _observeErrors = t => GC.KeepAlive(t.Exception);

        public static Task ObserveErrors(this Task task)
        {
            task.ContinueWith(_observeErrors, TaskContinuationOptions.OnlyOnFaulted);

            return task;
        }

        public static Task<T> ObserveErrors<T>(this Task<T> task)
        {
            task.ContinueWith(_observeErrors, TaskContinuationOptions.OnlyOnFaulted);

            return task;
        }
    }
}
