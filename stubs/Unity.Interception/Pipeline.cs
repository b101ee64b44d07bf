// Stand-in for Unity.Interception (interface interception for Unity 5), written from this project's calls: the call pipeline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Unity.Interception.PolicyInjection.Pipeline;

namespace Unity.Interception.PolicyInjection.Pipeline
{
    /// <summary>
    /// The arguments of an intercepted call; a behavior may replace them before the call goes on.
    /// </summary>
    public interface IParameterCollection : IList
    {
    }

    public interface IMethodInvocation
    {
        IParameterCollection Arguments { get; }
        MethodBase MethodBase { get; }
        object Target { get; }
        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);
        IMethodReturn CreateExceptionMethodReturn(Exception ex);
    }

    public interface IMethodReturn
    {
        object ReturnValue { get; set; }
        Exception Exception { get; set; }
    }

    internal class ParameterCollection : Collection<object>, IParameterCollection
    {
        public ParameterCollection(IList<object> arguments) : base(new List<object>(arguments))
        {
        }
    }

    internal class MethodInvocation : IMethodInvocation
    {
        public MethodInvocation(object target, MethodBase method, object[] arguments)
        {
            Target = target;
            MethodBase = method;
            Arguments = new ParameterCollection(arguments);
        }

        public IParameterCollection Arguments { get; private set; }
        public MethodBase MethodBase { get; private set; }
        public object Target { get; private set; }

        public IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs)
        {
            return new MethodReturn { ReturnValue = returnValue, Outputs = outputs };
        }

        public IMethodReturn CreateExceptionMethodReturn(Exception ex)
        {
            return new MethodReturn { Exception = ex };
        }
    }

    internal class MethodReturn : IMethodReturn
    {
        public object ReturnValue { get; set; }
        public Exception Exception { get; set; }
        public object[] Outputs { get; set; }
    }
}

namespace Unity.Interception.InterceptionBehaviors
{
    public delegate IMethodReturn InvokeInterceptionBehaviorDelegate(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

    public delegate InvokeInterceptionBehaviorDelegate GetNextInterceptionBehaviorDelegate();

    /// <summary>
    /// Runs around each intercepted call; it calls getNext()(input, getNext) to go on to the next
    /// behavior and finally the target.
    /// </summary>
    public interface IInterceptionBehavior
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);
        IEnumerable<Type> GetRequiredInterfaces();
        bool WillExecute { get; }
    }
}
