using Unity;
using Unity.Extension;
using Unity.Events;
using Unity.Interception.ContainerIntegration;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception;
using System;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Interceptor for Unity IOC container, aimed specifically at WCF service interceptor
    /// registration. ServiceHost.AttachDuplicateDispatcher method relies on reflection
    /// to retreive/verify service contract attributes, making it imposisble to use abstract 
    /// classes or direct use of Unity interception, when used with WCF services.
    /// </summary>
    /// <remarks>Not limited to service interception, this theoretically can be used for non-public types
    /// or on derived classes where a Unity interceptor convention is used in place of
    /// attributes</remarks>
    public class UnityInterfaceInterceptionRegistrar : UnityContainerExtension
    {
        private IInterceptionBehavior _interceptionBehavior;

        /// <summary>
        /// The behavior instance is required, and this one instance is attached to every
        /// registration this extension intercepts.
        /// </summary>
        public UnityInterfaceInterceptionRegistrar(IInterceptionBehavior interceptionBehavior)
        {
            if (interceptionBehavior == null) throw new ArgumentNullException("interceptionBehavior");
            _interceptionBehavior = interceptionBehavior;
        }

        protected override void Initialize()
        {
            // Interception is added before the Registering handler is hooked, so the interception
            // policies written in ContextOnRegistering have an extension to act on.
            Container.AddNewExtension<Interception>();
            Context.Registering += ContextOnRegistering;
        }

        private void ContextOnRegistering(object sender, RegisterEventArgs e)
        {
            if (CanIntercept(e))
            {
                // The interceptor policy is added before the behavior policy. A behavior only
                // takes effect on a registration that also has an interceptor.
                Interceptor interfaceInterceptor = new Interceptor<InterfaceInterceptor>();
                interfaceInterceptor.AddPolicies(e.TypeFrom, e.TypeTo, e.Name, Context.Policies);
                InterceptionBehavior behavior = new InterceptionBehavior(_interceptionBehavior);
                behavior.AddPolicies(e.TypeFrom, e.TypeTo, e.Name, Context.Policies);
            }
        }

        /// <summary>
        /// Only public interfaces mapped to a concrete type qualify. The interface interceptor
        /// builds its proxy in another assembly, so a non-public contract cannot be implemented
        /// there.
        /// </summary>
        private bool CanIntercept(RegisterEventArgs e)
        {
            return e.TypeTo != null && e.TypeFrom != null && e.TypeFrom.IsPublic && e.TypeFrom.IsInterface;
        }
    }
}
