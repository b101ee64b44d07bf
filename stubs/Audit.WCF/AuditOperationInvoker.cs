// Stand-in for Audit.WCF: wraps an operation's invoker so each call is recorded as an audit event.
using System;
using System.Linq;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Threading.Tasks;
using Audit.Core;

namespace Audit.WCF
{
    public class AuditOperationInvoker : IOperationInvoker
    {
        private readonly IOperationInvoker _invoker;
        private readonly OperationDescription _operation;
        private readonly string _eventType;

        public AuditOperationInvoker(IOperationInvoker invoker, OperationDescription operation, string eventType)
        {
            _invoker = invoker;
            _operation = operation;
            _eventType = eventType;
        }

        public bool IsSynchronous => _invoker.IsSynchronous;

        public object[] AllocateInputs() => _invoker.AllocateInputs();

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            var scope = CreateScope(inputs);
            var pending = false;
            try
            {
                var result = _invoker.Invoke(instance, inputs, out outputs);
                // A task-returning operation invoked synchronously (as Mono's dispatcher does) is
                // audited when its task ends, with the task's own result.
                var task = result as Task;
                if (task != null)
                {
                    pending = true;
                    task.ContinueWith(t =>
                    {
                        if (t.IsFaulted) SetFault(scope, t.Exception.GetBaseException());
                        else if (!t.IsCanceled) SetResult(scope, HasTaskResult ? t.GetType().GetProperty("Result").GetValue(t) : null);
                        scope.Dispose();
                    });
                    return result;
                }
                SetResult(scope, result);
                return result;
            }
            catch (Exception ex)
            {
                SetFault(scope, ex);
                throw;
            }
            finally
            {
                if (!pending) scope.Dispose();
            }
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            // The scope is made here, where the call's OperationContext is current.
            var result = new AuditAsyncResult(CreateScope(inputs), state);
            try
            {
                result.Inner = _invoker.InvokeBegin(instance, inputs, ar =>
                {
                    result.Inner = ar;
                    callback?.Invoke(result);
                }, null);
            }
            catch (Exception ex)
            {
                SetFault(result.Scope, ex);
                result.Scope.Dispose();
                throw;
            }
            return result;
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            var auditResult = (AuditAsyncResult)result;
            try
            {
                var returnValue = _invoker.InvokeEnd(instance, out outputs, auditResult.Inner);
                SetResult(auditResult.Scope, returnValue);
                return returnValue;
            }
            catch (Exception ex)
            {
                SetFault(auditResult.Scope, ex);
                throw;
            }
            finally
            {
                auditResult.Scope.Dispose();
            }
        }

        private bool HasTaskResult => (_operation.SyncMethod ?? _operation.TaskMethod)?.ReturnType.IsGenericType == true;

        private AuditScope CreateScope(object[] inputs)
        {
            var auditEvent = new AuditEventWcfAction
            {
                WcfEvent = new AuditWcfEvent
                {
                    ContractName = _operation.DeclaringContract.Name,
                    OperationName = _operation.Name,
                    InputParameters = (inputs ?? new object[0]).Select(i => new AuditWcfEventElement(i)).ToList()
                }
            };
            var method = _operation.SyncMethod ?? _operation.TaskMethod ?? _operation.BeginMethod;
            return AuditScope.Create(_eventType, auditEvent, method?.Name ?? _operation.Name);
        }

        private static void SetResult(AuditScope scope, object result)
        {
            ((AuditEventWcfAction)scope.Event).WcfEvent.Result = new AuditWcfEventElement(result);
        }

        private static void SetFault(AuditScope scope, Exception exception)
        {
            ((AuditEventWcfAction)scope.Event).WcfEvent.Fault = true;
            scope.SetException(exception);
        }

        /// <summary>Carries the scope from InvokeBegin to InvokeEnd; its AsyncState stays the dispatcher's.</summary>
        private class AuditAsyncResult : IAsyncResult
        {
            public AuditAsyncResult(AuditScope scope, object state)
            {
                Scope = scope;
                AsyncState = state;
            }

            public AuditScope Scope { get; }
            public IAsyncResult Inner { get; set; }
            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle => Inner.AsyncWaitHandle;
            public bool CompletedSynchronously => Inner?.CompletedSynchronously ?? false;
            public bool IsCompleted => Inner?.IsCompleted ?? false;
        }
    }
}
