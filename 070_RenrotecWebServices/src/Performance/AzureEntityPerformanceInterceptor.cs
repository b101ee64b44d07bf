/*
 * Measures how long each Entity Framework command takes and reports it as a dependency. Each
 * Executing callback (non-query, reader or scalar) calls Start, which puts a running Stopwatch
 * into the interception context's user state. The matching Executed callback calls Track, which
 * takes that same Stopwatch back out, stops it and passes the command, the context and the elapsed
 * time to PerformanceCounterFactory.TrackDependency. The stopwatch travels with the context rather
 * than sitting in a field, so one interceptor instance can time several commands that run at once.
 */
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Diagnostics;

namespace Renrotec.WebServices.Performance
{
    /// <summary>
    /// Times every command Entity Framework runs and sends it as an SQL dependency telemetry item.
    /// </summary>
    public class AzureEntityPerformanceInterceptor : IDbCommandInterceptor
    {
        /// <summary>
        /// The user-state key under which Start and Track share the stopwatch; a distinct key keeps
        /// it apart from state that other interceptors store on the same context.
        /// </summary>
        private const string StopwatchKey = "AzureEntityPerformanceInterceptor.Stopwatch";

        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            Start(interceptionContext);
        }

        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            Track(command, interceptionContext);
        }

        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            Start(interceptionContext);
        }

        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            Track(command, interceptionContext);
        }

        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            Start(interceptionContext);
        }

        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            Track(command, interceptionContext);
        }

        private static void Start<T>(DbCommandInterceptionContext<T> interceptionContext)
        {
            // For a reader, the clock stops when ExecuteReader returns, so reading the rows
            // afterwards is not counted.
            interceptionContext.SetUserState(StopwatchKey, Stopwatch.StartNew());
        }

        private static void Track<T>(DbCommand command, DbCommandInterceptionContext<T> interceptionContext)
        {
            // If no stopwatch is stored under the key, for example because Start never ran for
            // this context, the command is not tracked at all.
            var stopwatch = interceptionContext.FindUserState(StopwatchKey) as Stopwatch;
            if (stopwatch == null)
                return;

            stopwatch.Stop();
            PerformanceCounterFactory.TrackDependency(command, interceptionContext, stopwatch.Elapsed);
        }
    }
}
