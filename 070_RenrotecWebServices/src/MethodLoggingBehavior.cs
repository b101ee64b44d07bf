using System;
using System.Diagnostics;
using System.Linq;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;
using System.Collections.Generic;

namespace Renrotec.WebServices
{
    [DebuggerStepThrough]
    public class MethodLoggingBehavior : IInterceptionBehavior
    {
        public IEnumerable<Type> GetRequiredInterfaces()
        {
            // No extra interfaces are added to the intercepted type.
            return Enumerable.Empty<Type>();
        }
        public IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            // Passes the call on to the next behavior and returns its result as is, without
            // inspecting or altering it.
            var methodReturn = getNext()(input, getNext);
            return methodReturn;
        }

        public bool WillExecute { get { return true; } }
    }
}
