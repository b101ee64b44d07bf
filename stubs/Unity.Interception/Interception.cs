// Stand-in for Unity.Interception (interface interception for Unity 5), written from this project's calls: the container extension and its registration members.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Builder;
using Unity.Extension;
using Unity.Injection;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.Interceptors;
using Unity.Policy;
using Unity.Registration;
using Unity.Strategies;

namespace Unity.Interception.ContainerIntegration
{
    /// <summary>
    /// The interceptor and behaviors set for one registration.
    /// </summary>
    internal class InterceptionPolicy
    {
        public IInstanceInterceptor Interceptor;
        public readonly List<Func<IUnityContainer, IInterceptionBehavior>> Behaviors = new List<Func<IUnityContainer, IInterceptionBehavior>>();

        public static InterceptionPolicy Of(IPolicySet policies)
        {
            var policy = (InterceptionPolicy)policies.Get(typeof(InterceptionPolicy));
            if (policy == null)
            {
                policy = new InterceptionPolicy();
                policies.Set(typeof(InterceptionPolicy), policy);
            }
            return policy;
        }

        public static InterceptionPolicy Of(IPolicyList policies, Type type, string name)
        {
            var policy = (InterceptionPolicy)policies.Get(type, name, typeof(InterceptionPolicy));
            if (policy == null)
            {
                policy = new InterceptionPolicy();
                policies.Set(type, name, typeof(InterceptionPolicy), policy);
            }
            return policy;
        }
    }

    /// <summary>
    /// Container extension that replaces a built object by its interception proxy when its
    /// registration has an interceptor and at least one behavior that will execute.
    /// </summary>
    public class Interception : UnityContainerExtension
    {
        /// <summary>
        /// The strategy is also put at the end of the build chain of every registration made
        /// before the extension was added, so their interceptors take effect too.
        /// </summary>
        protected override void Initialize()
        {
            var strategy = new InstanceInterceptionStrategy();
            Context.Strategies.Add(strategy, UnityBuildStage.PostInitialization);
            // The library's extension also registers a type-interception strategy; this stub adds
            // only instance interception.
            var getRegistration = typeof(UnityContainer).GetField("GetRegistration", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(Container) as Func<Type, string, IPolicySet>;
            if (getRegistration == null)
            {
                return;
            }
            foreach (var entry in Container.Registrations.ToList())
            {
                var registration = getRegistration(entry.RegisteredType, entry.Name) as InternalRegistration;
                if (registration != null && registration.BuildChain != null && !registration.BuildChain.Any(s => s is InstanceInterceptionStrategy))
                {
                    registration.BuildChain = registration.BuildChain.Concat(new BuilderStrategy[] { strategy }).ToArray();
                }
            }
        }

        public Interception SetInterceptorFor<T>(IInstanceInterceptor interceptor)
        {
            InterceptionPolicy.Of(Context.Policies, typeof(T), null).Interceptor = interceptor;
            return this;
        }

        private class InstanceInterceptionStrategy : BuilderStrategy
        {
            public override void PostBuildUp(ref BuilderContext context)
            {
                if (context.Existing == null || context.RegistrationType == null)
                {
                    return;
                }
                var policy = (InterceptionPolicy)context.Registration?.Get(typeof(InterceptionPolicy))
                    ?? (InterceptionPolicy)context.Get(context.RegistrationType, context.Name, typeof(InterceptionPolicy));
                if (policy == null || policy.Interceptor == null || !policy.Interceptor.CanIntercept(context.RegistrationType)
                    || !context.RegistrationType.IsInstanceOfType(context.Existing))
                {
                    return;
                }
                var container = context.Container;
                // GetRequiredInterfaces is never read here, so the proxy gets no extra interfaces,
                // whereas the library adds the behaviors' required interfaces to the proxy it
                // makes.
                var behaviors = policy.Behaviors.Select(b => b(container)).Where(b => b.WillExecute).ToList();
                if (behaviors.Count == 0)
                {
                    return;
                }
                context.Existing = policy.Interceptor.CreateProxy(context.RegistrationType, context.Existing, behaviors);
            }
        }
    }

    public class Interceptor : InjectionMember
    {
        private readonly IInstanceInterceptor _interceptor;

        public Interceptor(IInstanceInterceptor interceptor)
        {
            _interceptor = interceptor;
        }

        public override void AddPolicies<TContext, TPolicySet>(Type registeredType, Type mappedToType, string name, ref TPolicySet policies)
        {
            InterceptionPolicy.Of(policies).Interceptor = _interceptor;
        }

        public void AddPolicies(Type typeFrom, Type typeTo, string name, IPolicyList policies)
        {
            InterceptionPolicy.Of(policies, typeFrom, name).Interceptor = _interceptor;
        }
    }

    public class Interceptor<TInterceptor> : Interceptor where TInterceptor : IInstanceInterceptor, new()
    {
        public Interceptor() : base(new TInterceptor())
        {
        }
    }

    public class InterceptionBehavior : InjectionMember
    {
        private readonly Func<IUnityContainer, IInterceptionBehavior> _behavior;

        public InterceptionBehavior(IInterceptionBehavior behavior)
        {
            _behavior = container => behavior;
        }

        protected InterceptionBehavior(Type behaviorType)
        {
            _behavior = container => (IInterceptionBehavior)container.Resolve(behaviorType, null);
        }

        public override void AddPolicies<TContext, TPolicySet>(Type registeredType, Type mappedToType, string name, ref TPolicySet policies)
        {
            InterceptionPolicy.Of(policies).Behaviors.Add(_behavior);
        }

        public void AddPolicies(Type typeFrom, Type typeTo, string name, IPolicyList policies)
        {
            InterceptionPolicy.Of(policies, typeFrom, name).Behaviors.Add(_behavior);
        }
    }

    public class InterceptionBehavior<TBehavior> : InterceptionBehavior where TBehavior : IInterceptionBehavior
    {
        public InterceptionBehavior() : base(typeof(TBehavior))
        {
        }
    }
}
