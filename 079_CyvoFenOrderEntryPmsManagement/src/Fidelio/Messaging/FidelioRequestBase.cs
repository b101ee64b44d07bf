/*
 * Base class for Fidelio requests whose reply arrives asynchronously. Each instance creates its
 * own TaskCompletionSource in the constructor, and callers await its Task. Handle, TrySetCanceled
 * and TrySetException each complete that Task. Handle sorts the reply by type: the expected
 * response becomes the result, and a FailureResponseMessage becomes the exception from
 * CreateException. Anything else faults the Task with InvalidOperationException. A Task completes
 * only once, so later attempts return false and are only logged with the RequestNumber.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading.Tasks;
using log4net;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    public abstract class FidelioRequestBase<TResponse> : IFidelioRequest
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public FidelioRequestBase()
        {
            TaskCompletionSource = new TaskCompletionSource<TResponse>();
        }

        public TaskCompletionSource<TResponse> TaskCompletionSource { get; private set; }

        public bool TrySetCanceled()
        {
            return TaskCompletionSource.TrySetCanceled();
        }

        public bool TrySetException(Exception ex)
        {
            return TaskCompletionSource.TrySetException(ex);
        }

        /// <summary>
        /// Handle checks for TResponse before FailureResponseMessage, so the expected type always
        /// wins.
        /// </summary>
        public void Handle(IFidelioResponse response)
        {
            // `is` is false for null, so a null response falls through to the final branch and
            // faults the task as unparseable.
            if (response is TResponse)
            {
                var result = (TResponse)response;
                
                // TrySetResult returns false when the task is already canceled, faulted or
                // resolved. In that case a late reply is only logged and never throws.
                if (!TaskCompletionSource.TrySetResult(result))
                {
                    Log.WarnFormat(
                        "Unable to set result. RequestNumber = {0}, Status = {1}",
                        RequestNumber,
                        TaskCompletionSource.Task.Status);
                }
            }
            else if (response is FailureResponseMessage)
            {
                var result = (FailureResponseMessage)response;

                if (!TaskCompletionSource.TrySetException(result.CreateException()))
                {
                    Log.WarnFormat(
                        "Unable to set exception. RequestNumber = {0}, Status = {1}",
                        RequestNumber,
                        TaskCompletionSource.Task.Status);
                }
            }
            else
            {
                var ex = new InvalidOperationException("Unable to parse Fidelio response message.");

                if (!TaskCompletionSource.TrySetException(ex))
                {
                    Log.WarnFormat(
                        "Unable to set exception. RequestNumber = {0}, Status = {1}",
                        RequestNumber,
                        TaskCompletionSource.Task.Status);
                }
            }
        }

        /// <summary>
        /// Subclasses map this to their own wire field. Here it only identifies the request in
        /// warnings.
        /// </summary>
        public abstract string RequestNumber { get; set; }
    }
}
