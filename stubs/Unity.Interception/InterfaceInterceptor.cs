// Stand-in for Unity.Interception (interface interception for Unity 5), written from this project's calls: the interface proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;

namespace Unity.Interception.Interceptors
{
    /// <summary>
    /// Wraps a built object so that calls through its interface run the behaviors first.
    /// </summary>
    public interface IInstanceInterceptor
    {
        bool CanIntercept(Type t);
        object CreateProxy(Type t, object target, IEnumerable<IInterceptionBehavior> behaviors);
    }
}

namespace Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception
{
    using Unity.Interception.Interceptors;

    /// <summary>
    /// Intercepts calls made through an interface with a transparent proxy of that interface.
    /// </summary>
    public class InterfaceInterceptor : IInstanceInterceptor
    {
        public bool CanIntercept(Type t)
        {
            return t.IsInterface;
        }

        public object CreateProxy(Type t, object target, IEnumerable<IInterceptionBehavior> behaviors)
        {
            // The library's InterfaceInterceptor emits a proxy class with Reflection.Emit; this
            // stub uses a remoting transparent proxy instead.
            return new InterceptingRealProxy(t, target, behaviors.ToArray()).GetTransparentProxy();
        }

        private class InterceptingRealProxy : RealProxy
        {
            private readonly object _target;
            private readonly IInterceptionBehavior[] _behaviors;

            public InterceptingRealProxy(Type interfaceType, object target, IInterceptionBehavior[] behaviors)
                : base(interfaceType)
            {
                _target = target;
                _behaviors = behaviors;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                var input = new MethodInvocation(_target, method, call.Args);

                InvokeInterceptionBehaviorDelegate callTarget = (i, next) =>
                {
                    var arguments = i.Arguments.Cast<object>().ToArray();
                    try
                    {
                        var returnValue = method.Invoke(_target, arguments);
                        return i.CreateMethodReturn(returnValue, arguments);
                    }
                    catch (TargetInvocationException ex)
                    {
                        return i.CreateExceptionMethodReturn(ex.InnerException);
                    }
                };

                var index = 0;
                GetNextInterceptionBehaviorDelegate getNext = () =>
                {
                    return index < _behaviors.Length ? _behaviors[index++].Invoke : callTarget;
                };

                var result = getNext()(input, getNext);
                if (result.Exception != null)
                {
                    return new ReturnMessage(result.Exception, call);
                }
                var outputs = (result as MethodReturn)?.Outputs ?? input.Arguments.Cast<object>().ToArray();
                return new ReturnMessage(result.ReturnValue, outputs, outputs.Length, call.LogicalCallContext, call);
            }
        }
    }
}
