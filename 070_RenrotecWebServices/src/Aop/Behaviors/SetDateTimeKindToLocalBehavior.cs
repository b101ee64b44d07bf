using System;
using System.Collections.Generic;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;

namespace Renrotec.WebServices.Aop.Behaviors
{
    /// <summary>
    /// Relabels UTC DateTime arguments of intercepted calls as local without shifting the clock
    /// value.
    /// </summary>
    public class SetDateTimeKindToLocalBehavior : IInterceptionBehavior
    {
        /// <summary>
        /// Property indicating if the behavior will execute
        /// </summary>
        public bool WillExecute
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the interface to the target methods called by the IInterceptor
        /// </summary>
        public IEnumerable<Type> GetRequiredInterfaces()
        {
            return Type.EmptyTypes;
        }

        /// <summary>
        /// Executes the behavior
        /// </summary>
        public IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            for (int i = 0; i < input.Arguments.Count; i++)
            {
                object arg = input.Arguments[i];
                if (arg is DateTime)
                {
                    var dateTime = (DateTime)arg;
                    if (dateTime.Kind == DateTimeKind.Utc)
                    {
                        // Same ticks with only the Kind changed: 14:00 UTC becomes 14:00 local,
                        // not the local equivalent instant.
                        input.Arguments[i] = new DateTime(dateTime.Ticks, DateTimeKind.Local); //no date conversion
                    }
                }
            }
            // Arguments are altered in place before the call continues down the chain; return
            // values are untouched.
            return getNext()(input, getNext);
        }
    }
}
