/*
 * Lets Quartz create job instances through a Unity container, so jobs get their dependencies
 * injected. NewJob resolves the job type named in the fired bundle's job detail. Any failure is
 * rethrown as a SchedulerException that names the job key and keeps the original exception as its
 * inner exception.
 */
using Unity;
using Quartz;
using Quartz.Simpl;
using Quartz.Spi;
using System;

namespace Renrotec.WebServices.ConfigurationState
{
    internal class UnityJobFactory : SimpleJobFactory
    {
        private readonly IUnityContainer _container;

        public UnityJobFactory(IUnityContainer container)
        {
            this._container = container;
        }

        public override IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
        {
            try
            {
                return (IJob) UnityDependencyResolver.Resolve(_container, bundle.JobDetail.JobType);
            }
            catch (Exception ex)
            {
                throw new SchedulerException(
                    string.Format("Error while instantiating job '{0}' from the UnityJobFactory.",
                        bundle.JobDetail.Key), ex);
            }
        }
    }
}
