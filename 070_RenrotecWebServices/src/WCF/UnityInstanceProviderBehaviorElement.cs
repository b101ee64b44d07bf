using System;
using System.ServiceModel.Configuration;

namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// App.config's "unityInstances" service behavior: the hosts built from the configuration file
    /// also get their service instances from the Unity container.
    /// </summary>
    public class UnityInstanceProviderBehaviorElement : BehaviorExtensionElement
    {
        public override Type BehaviorType => typeof(ServiceHostHelper.UnityInstanceProviderBehavior);

        protected override object CreateBehavior() => new ServiceHostHelper.UnityInstanceProviderBehavior(UnityDependencyResolver.Container, null);
    }
}
