/*
 * Declares a service contract with one operation that returns the host's current health status.
 */
using System.ServiceModel;

namespace Renrotec.Reporting.DistributedServices.ServiceHost
{
    [ServiceContract(Namespace = "http://schemas.vendor.example/2014/09/ReportingService")]
    public interface IHealthService
    {
        [OperationContract]
        ServiceHealth GetServiceHealth();
    }
}
